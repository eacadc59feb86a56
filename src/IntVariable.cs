/*
 * Asset holding one editable integer, created under Variable/Int.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Variable/Int")]
public class IntVariable : ScriptableObject
{

    public int Value;
}
