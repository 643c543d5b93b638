/*
 * Keeps a player's camera from sitting inside level geometry. While its trigger touches a collider
 * tagged "LevelAsset", Update eases the camera toward half a unit in front of its parent. On exit,
 * if the line from the parent to the camera is clear of that collider, it eases back to the local
 * position captured in Awake. The return pauses on any frame where a backward ray hits something.
 * Every callback acts only for the locally owned player, or when offline.
 */
using UnityEngine;

public class CameraTrigger : MonoBehaviour
{
	void Awake ()
    {
        colliding = movingToOriginal = false;
        originalPos = transform.localPosition;
        player = transform.root.GetComponent<Player>();
        colliderLocalPos = Vector3.zero;
	}

    /// <summary>
    /// Only the local owner, or offline play, moves its camera.
    /// </summary>
    void OnTriggerEnter(Collider otherCollider)
    {
        // && binds tighter than ||, so this reads as (connected and owned here) or not connected.
        if (PhotonNetwork.connected && player.photonView.isMine || !PhotonNetwork.connected)
        {
            if (otherCollider.gameObject.CompareTag("LevelAsset"))
            {
                colliding = true;
                lastCollider = otherCollider;
            }
        }
    }

    void OnTriggerStay(Collider otherCollider)
    {
        if (PhotonNetwork.connected && player.photonView.isMine || !PhotonNetwork.connected)
        {
            if (otherCollider.gameObject.CompareTag("LevelAsset"))
            {
                colliding = true;
                lastCollider = otherCollider;
            }
        }
    }

    void Update()
    {
        if (PhotonNetwork.connected && player.photonView.isMine || !PhotonNetwork.connected)
        {
            if (colliding)
            {
                //move closer
                transform.position = Vector3.Lerp(transform.position, transform.parent.position - transform.forward / 2.0f, Time.deltaTime * 3.75f);
            }

            if (lastCollider != null && movingToOriginal && !colliding)
            {
                //do track back raycast and if something hit run else move (only when moving to original position)
                if (!Physics.Raycast(transform.position + ((colliderLocalPos[0] > 0.0f) ? transform.right : (colliderLocalPos[0] < 0.0f ? - transform.right : Vector3.zero)),
                    -transform.forward,
                    3.0f))
                {
                    //already near
                    if ((transform.localPosition - originalPos).sqrMagnitude >= 0.1f)
                    {
                        transform.localPosition = Vector3.Lerp(transform.localPosition, originalPos, Time.deltaTime * 2.25f);
                    }
                    else
                    {
                        movingToOriginal = false;
                        transform.localPosition = originalPos;
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider otherCollider)
    {
        if (PhotonNetwork.connected && player.photonView.isMine || !PhotonNetwork.connected)
        {
            if (otherCollider.gameObject.CompareTag("LevelAsset"))
            {
                RaycastHit hit;
                Physics.Raycast(transform.parent.position, transform.position - transform.parent.position, out hit, 15.0f);
                // Counts as clear only if the ray misses that collider or hits it beyond the
                // camera.
                if (hit.collider == null || hit.collider != otherCollider ||
                    hit.distance * hit.distance >= (transform.position - transform.parent.position).sqrMagnitude)
                {
                    // Stored in camera-local space so the sign of x says which side the collider
                    // lay on.
                    colliderLocalPos = transform.InverseTransformPoint(otherCollider.transform.position);
                    lastCollider = otherCollider;
                    colliding = false;
                    movingToOriginal = true;

                }
            }
        }
    }

    public Vector3 originalPos, colliderLocalPos;
    public Collider lastCollider = null;
    public bool colliding, movingToOriginal;
    private Player player;
}
