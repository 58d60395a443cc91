using UnityEngine;

/// <summary>
/// The player script on each weapon prefab; its moving and shooting are not part of this code.
/// </summary>
public class Player : MonoBehaviour
{
	public static float ShootingInterval = 0.1f;
	public static float lifeValue = 100f;
	
	/// <summary>
	/// The child that turns with the view.
	/// </summary>
	public GameObject playerController;
}
