/*
 * Assigns rising sorting orders on one sorting layer to renderers below this object, depth-first
 * in hierarchy order, starting at layerIndexStart. It runs on Awake in both edit and play mode. A
 * child that has its own SpriteSorter is skipped along with its whole subtree, leaving that
 * subtree to its own sorter.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteSorter : MonoBehaviour
{
    /// <summary>
    /// Static and shared by every sorter, but reset at the start of each Sort, so the numbering
    /// depends only on the hierarchy being walked.
    /// </summary>
    static int LayerIndex;
    public int layerIndexStart;
    public string layerName = "Default";
    public bool sort = true;

    void Awake ()
    {
        Sort ();
    }

    void Sort ()
    {
        if ( !sort )
            return;

        LayerIndex = layerIndexStart;

        Sort ( transform );
    }

    void Sort ( Transform trans )
    {
        if ( trans.childCount > 0 )
        {
            foreach ( Transform child in trans )
            {
                if ( child.GetComponent<Renderer> () != null )
                {
                    SpriteSorter ss = child.GetComponent<SpriteSorter> ();

                    if ( ss != null ) continue;

                    child.GetComponent<Renderer> ().sortingLayerName = layerName;
                    // Starting at 10, three renderers get orders 10, 11 and 12. A renderer's own
                    // children are numbered right after it.
                    child.GetComponent<Renderer> ().sortingOrder = LayerIndex++;
                }

                if ( !child.GetComponent<SpriteSorter> ())
                    Sort ( child );
            }
        }
    }
}
