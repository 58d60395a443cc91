using UnityEngine;

/// <summary>
/// The gangster script; its AI is not part of this code.
/// </summary>
public class Gangster : MonoBehaviour
{
	public static int curFindingOrFightingGCount = 0;
}
