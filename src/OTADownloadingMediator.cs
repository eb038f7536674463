/*
 * Both download notifications go through StartDownload, which raises the static IsDownloading
 * flag, shows the panel and passes the bundles with a mode to the view. The view answers through
 * handleAction: each finished bundle is sent to a BI log, while the close or complete action hides
 * the panel, clears the flag, then sends that mode's follow-up notification.
 */
using System.Collections.Generic;

using PureMVC.Interfaces;

/**
 * Shows the OTA downloading panel while missing OTA bundles are downloaded: at launch ("game_download_launch_ota_resource",
 * then "pre_check_ota_resource_ok" goes on with the loading) or in game ("game_download_ingame_ota_resource", then
 * "ingame_ota_complete_ok"). IsDownloading is true while the panel works, so requests wait for it.
 */
public class OTADownloadingMediator : GameModuleMediator
{
	new public const string NAME = "OTADownloadingMediator";

	/** mode of OTADownloadingView.SetContent */
	private const int MODE_LAUNCH = 0;
	private const int MODE_INGAME = 1;

	public static bool IsDownloading = false;

	public OTADownloadingMediator(OTADownloadingView view) : base(NAME, view)
	{
		// Registering as the view's action handler is how handleAction receives the view's AC_
		// actions.
		view.actionHandler = this;
	}

	public OTADownloadingView otaDownloadingView
	{
		get { return ViewComponent as OTADownloadingView; }
	}

	public override string GetModuleName()
	{
		return "module_ota_downloading";
	}

	public override IList<string> ListNotificationInterests()
	{
		var ret = base.ListNotificationInterests();

		ret.Add("game_download_launch_ota_resource");
		ret.Add("game_download_ingame_ota_resource");

		return ret;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "game_download_launch_ota_resource":
				StartDownload(notification.Body as List<OTABundleVO>, MODE_LAUNCH);
				break;
			case "game_download_ingame_ota_resource":
				StartDownload(notification.Body as List<OTABundleVO>, MODE_INGAME);
				break;
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case OTADownloadingView.AC_FINISH_ONE_CARD:
				appProxy.SendCommonBILog("OTA_Download_Finish_One", data as Dictionary<string, string>);
				break;
			case OTADownloadingView.AC_LAUNCH_OTA_CLOSE:
				// EndDownload runs before the notification is sent, so listeners of
				// pre_check_ota_resource_ok already see IsDownloading false.
				EndDownload();
				SendNotification("pre_check_ota_resource_ok");
				break;
			case OTADownloadingView.AC_INGAME_OTA_COMPLETE:
				EndDownload();
				SendNotification("ingame_ota_complete_ok");
				break;
		}
	}

	private void StartDownload(List<OTABundleVO> bundles, int mode)
	{
		IsDownloading = true;
		ShowComponent(true);
		// A null body, or one that is not a List<OTABundleVO>, becomes an empty list, so
		// SetContent never receives null.
		otaDownloadingView.SetContent(bundles ?? new List<OTABundleVO>(), mode);
	}

	private void EndDownload()
	{
		ShowComponent(false);
		IsDownloading = false;
	}
}
