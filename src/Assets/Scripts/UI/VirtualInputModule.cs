/*
 * Adds no members to BaseInputModule, so all its behaviour is inherited.
 */
using UnityEngine.EventSystems;

public class VirtualInputModule : BaseInputModule
{
}
