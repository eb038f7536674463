/*
 * Sends the maze's server requests and re-broadcasts each typed reply as a MazeMediator
 * notification with the type server_response. Every request clears and refills one shared
 * parameter dictionary before posting. Entrance and refresh replies both come back as
 * MAZE_MODULE_ENTRANCE, enter replies as MAZE_MODULE_ENTER and move replies as MAZE_MODULE_ROOM.
 */
using PureMVC.Patterns;
using System.Collections.Generic;

public class MazeProxy : Proxy {
    public new const string NAME = "MazeProxy";
	private Dictionary<string, string> dic_parameter;
    private readonly string mazeUrlPrefix = "api/maze/";

    private string url = "gateway.php";

	public MazeProxy() : base(NAME) {
	}
	
	/// <summary>
	/// Recreated on demand, so requests made after Release still get a fresh dictionary.
	/// </summary>
	private Dictionary<string, string> Parameter {
		get {
			if (dic_parameter == null) {
				dic_parameter = new Dictionary<string, string>();
			}
			return dic_parameter;
		}
		set {
			dic_parameter	= value;
		}
	}
	public void Release() {
		Parameter.Clear();
		Parameter = null;
	}

	public void GetMazeEntrance() {
		Parameter.Clear();
		Parameter.Add("action", "MazeService.init");
        DServerConnection.instance.Post<MazeEntranceVO>("api/maze/init.php", Parameter, MazeEntraceResponse, ReceivedError);
	}

	public void SelectMazeRoom(int mazeType) {
		Parameter.Clear();
		Parameter.Add("action", "MazeService.enter");
		Parameter.Add("type", mazeType.ToString());
        DServerConnection.instance.Post<MazeRoomVO>("api/maze/enter.php", Parameter, MazeEnterResponse, ReceivedError);
	}

	public void MazeMove(int direction) {
		Parameter.Clear();
		Parameter.Add("action", "MazeService.move");
		// Carries the direction number from MazeRoom, which is already shifted to start at 1.
		Parameter.Add("direct", direction.ToString());
        DServerConnection.instance.Post<MazeRoomVO>("api/maze/move.php", Parameter, MazeRoomResponse, ReceivedError);
	}

	public void MazerRefresh() {
		Parameter.Clear();
		Parameter.Add("action", "MazeService.refresh");
        DServerConnection.instance.Post<MazeEntranceVO>("api/maze/refresh.php", Parameter, MazeEntraceResponse, ReceivedError);
	}

	private void MazeEntraceResponse(MazeEntranceVO entranceVO) {
		ResponseNotification(MazeMediator.MAZE_MODULE_ENTRANCE, entranceVO);
	}

	private void MazeEnterResponse(MazeRoomVO mazeRoomVO) {
		ResponseNotification(MazeMediator.MAZE_MODULE_ENTER, mazeRoomVO);
	}

	private void MazeRoomResponse(MazeRoomVO mazeRoomVO) {
		ResponseNotification(MazeMediator.MAZE_MODULE_ROOM, mazeRoomVO);
	}

	private void ResponseNotification(string name, object body) {
		SendNotification(name, body, "server_response");
	}

	/// <summary>
	/// Any failed request that uses this callback sends the module_home notification.
	/// </summary>
	private bool ReceivedError(object obj) {
		SendNotification("module_home");
		return true;
	}

	public void GotoRoom(int roomNum) {
		Parameter.Clear();
		Parameter.Add("action", "MazeService.testJump");
		Parameter.Add("roomId", roomNum.ToString());
		// Unlike the other requests this one posts to the url field and passes no error callback;
		// its reply is handled as an ordinary move.
		DServerConnection.instance.Post<MazeRoomVO>(url, Parameter, MazeRoomResponse,null);
	}
}
