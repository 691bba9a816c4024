// Stand-in for the Mobile Native Pop-ups plug-in: only the dialog result enum that the scripts switch over.
public enum MNDialogResult { YES, NO, RATED, REMIND, DECLINED }
