/*
 * Syncs a transform over Photon: the owner writes position then rotation on each serialize call,
 * and other clients read them in that order and ease toward them in UpdateMovement, which
 * subclasses call.
 */
using UnityEngine;

public class PrototypeSyncPosition : Photon.MonoBehaviour {
	
	private Vector3 						correctPlayerPos;
	private Quaternion						correctPlayerRot;
	
	protected Transform						myTransform;

	void Awake()
	{
		myTransform = transform;
	}

	protected void UpdateMovement(){
		if(photonView.isMine){
			return;
		}
		// A zero target means nothing has been received yet, so the object stays put; otherwise it
		// moves 5 times deltaTime of the way each frame.
		if(correctPlayerPos != Vector3.zero){
			myTransform.position = Vector3.Lerp(myTransform.position, correctPlayerPos, Time.deltaTime * 5);
			myTransform.rotation = Quaternion.Lerp(myTransform.rotation, correctPlayerRot, Time.deltaTime * 5);
		}
		Debug.Log(correctPlayerPos);
	}
	
	protected void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info){
		if(stream.isWriting)
		{
			stream.SendNext(myTransform.position);
			stream.SendNext(myTransform.rotation);
		}
		else
		{
			correctPlayerPos = (Vector3)stream.ReceiveNext();
			correctPlayerRot = (Quaternion)stream.ReceiveNext();
		}
	}
}
