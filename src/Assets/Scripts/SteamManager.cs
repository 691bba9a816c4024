/*
 * Declares a component with no members that allows only one instance per GameObject.
 */
using UnityEngine;

using Steamworks;

[DisallowMultipleComponent]
class SteamManager : MonoBehaviour
{
}
