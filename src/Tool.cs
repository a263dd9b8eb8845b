/*
 * A tool's name, icon and the part group names it unlocks.
 */
using UnityEngine;

public class Tool : MonoBehaviour
{
    public string toolName;
    public Sprite icon;
    public string[] unlockedPartGroups;
}
