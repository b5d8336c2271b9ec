using UnityEngine.Networking;

/*
 * A networked spaceship, the owner of a NetworkSpaceshipBullet.
 */
public class NetworkSpaceship : NetworkBehaviour
{
}
