/**
 * The part every server answer shares: whether the call worked, its error code, and the extras the
 * server may add to any answer (changed items, player info, chat info, warnings, tracking, tips,
 * analytics events and the OTA images the answer needs). ServerProxy.connectSuccessCallBack and
 * DServerConnection read these before the request's own callback runs.
 */
public class BaseVO
{
	public bool success;
	/** error code when success is false (see ServerErrorCode) */
	public int code;
	/** the request's action, e.g. "UserService.signin" */
	public string action;
	/** the request number the server saw; when set, the client continues counting from it */
	public double requsettime;
	/** values for the error message "error.<code>" */
	public string[] exParams;
	public ExtraVO extra;

	public PlayerInfo playerInfo;
	public ChatInfoVO chatInfo;
	/** set when the server wants a verification code before going on */
	public VerifyVO limitOpInfo;
	public WarningVO[] warnings;
	/** upgrade / restart / server migration requests */
	public TrackVO track;
	public ServerTipMsg[] tip;
	/** items the player got */
	public ItemVO[] items_new;
	/** items whose count changed */
	public ItemVO[] items_changed;

	public GoogleEventVO[] googleEvents;
	/** a Facebook app event to log, with its value */
	public string fbEventName;
	public int fbEventValue;

	/** OTA images the answer refers to; missing ones are downloaded before the callback runs */
	public ImagesVO images;

	/**
	 * Builds the client-side fields from the received ones; the proxies call it once the answer has arrived.
	 */
	public virtual void mergeSelfData()
	{
	}

	/**
	 * Extra facts of an error answer.
	 */
	public class ExtraVO
	{
		/** seconds until the maintenance ends (code 2002) */
		public int maintainanceRemain;
	}

	/**
	 * OTA image ids by kind.
	 */
	public class ImagesVO
	{
		public CardImagesVO card;
		public BossImagesVO boss;
		public string[] misc;
		public string[] scene;
	}

	/**
	 * Card image ids: size0 at 126x126, size1 at 195x293.
	 */
	public class CardImagesVO
	{
		public int[] size0;
		public int[] size1;
	}

	/**
	 * Boss image ids: size3 is the full picture.
	 */
	public class BossImagesVO
	{
		public int[] size3;
	}
}
