using UnityEngine;

// 1_BeginScene: connects to the game server, enters a room and opens the title
public class BeginControl : MonoBehaviour
{
	void Start()
	{
		PhotonNetwork.ConnectUsingSettings("1.0");
	}
	
	void OnJoinedLobby()
	{
		PhotonNetwork.JoinRandomRoom();
	}
	
	void OnPhotonRandomJoinFailed()
	{
		PhotonNetwork.CreateRoom(null);
	}
	
	void OnJoinedRoom()
	{
		Application.LoadLevel("2_Title");
	}
}
