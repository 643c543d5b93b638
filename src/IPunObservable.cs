using UnityEngine;


/**
 * \ingroup publicApi
 */
/// <summary>
/// Defines the OnPhotonSerializeView method to make it easy to implement correctly for observation.
/// </summary>
public interface IPunObservable
{
    /// <summary>
    /// PUN calls this for observed components, and stream.isWriting separates sending from
    /// receiving.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
