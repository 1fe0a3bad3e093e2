// Stand-in for Photon PUN classic: a one-client local game server; the local player is master client and owns every view.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Photon {
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
		public PhotonView photonView => GetComponent<PhotonView>();
	}
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer }

public struct PhotonMessageInfo { }

public class PhotonView : MonoBehaviour {
	public int ownerId;
	public bool isMine => ownerId == 0 || ownerId == PhotonNetwork.player.ID;
	// The local client runs its RPCs at once; "Others" reaches no one on a one-client server.
	public void RPC(string name, PhotonTargets t, params object[] args) {
		if (t != PhotonTargets.Others && t != PhotonTargets.OthersBuffered) Engine.Call(gameObject, name, args, true);
	}
}

public class PhotonStream {
	readonly List<object> data;
	int next;
	public readonly bool isWriting;
	public PhotonStream(bool write) : this(write, new object[0]) { }
	public PhotonStream(bool write, object[] data) { isWriting = write; this.data = new List<object>(data); }
	public void SendNext(object o) => data.Add(o);
	public object ReceiveNext() => data[next++];
	public object[] ToArray() => data.ToArray();
}

public class PhotonPlayer {
	/// <summary>
	/// This ID is fixed at 1 here; PUN's server assigns each player an actor ID when a room is
	/// joined.
	/// </summary>
	public readonly int ID = 1;
	public Hashtable customProperties = new Hashtable();
	public void SetCustomProperties(Hashtable props) {
		foreach (DictionaryEntry e in props) customProperties[e.Key] = e.Value;
	}
}

public class Room {
	public readonly string name;
	public Room(string name) { this.name = name; }
}

public static class PhotonNetwork {
	static Room serverRoom;
	public static bool connected;
	public static Room room;
	public static readonly PhotonPlayer player = new PhotonPlayer();
	public static bool isMasterClient => room != null;

	public static void ConnectUsingSettings(string version) {
		connected = true;
		// This connects within the call; PUN connects over the network and calls back on later
		// frames.
		Engine.SendToAll("OnJoinedLobby", null);
	}
	public static void JoinRandomRoom() {
		if (serverRoom == null) { Engine.SendToAll("OnPhotonRandomJoinFailed", null); return; }
		room = serverRoom;
		Engine.SendToAll("OnJoinedRoom", null);
	}
	public static void CreateRoom(string name) {
		room = serverRoom = new Room(name);
		Engine.SendToAll("OnCreatedRoom", null);
		Engine.SendToAll("OnJoinedRoom", null);
	}
	public static GameObject Instantiate(string prefabName, Vector3 pos, Quaternion rot, int group) {
		if (!Engine.prefabs.TryGetValue(prefabName, out var prefab)) { Debug.LogError("PhotonNetwork: no prefab " + prefabName); return null; }
		return (GameObject)Object.Instantiate(prefab, pos, rot);
	}
	/// <summary>
	/// This is the same as Instantiate here and ignores data; in PUN the object belongs to the
	/// room, not to the player.
	/// </summary>
	public static GameObject InstantiateSceneObject(string prefabName, Vector3 pos, Quaternion rot, int group, object[] data) => Instantiate(prefabName, pos, rot, group);
	public static void Destroy(GameObject go) => Object.Destroy(go);
}
