/*
 * PureMVC mediator for the OTA texture dialog. On "showOTATextureDialog" it stores the
 * notification body as the dialog data, shows the screen mask and the view, then hands the data to
 * the view; "hideOTATextureDialog" reverses this. The view's close button goes through the same
 * hide notification via closeHandler. The offertool notification is sent with false on show and
 * true on hide.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using System.Collections.Generic;
using PureMVC.Patterns;

public class OTATextureDialogMediator : Mediator {
	public new const string NAME = "OTATextureDialogMediator";
    OTATextureDialogVO data;



	public OTATextureDialogMediator(OTATextureDialogView view) : base(NAME, view)
	{
		view.closeHandler = OnClose;
	}

	public override void OnRegister ()
	{
		base.OnRegister ();

	}

    public override IList<string> ListNotificationInterests()
    {
        var notiList = base.ListNotificationInterests();
        notiList.Add("showOTATextureDialog");
        notiList.Add("hideOTATextureDialog");
        return notiList;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
			case "showOTATextureDialog":
			{
				// A body that isn't an OTATextureDialogVO becomes null here and is passed on to
				// SetContent as null.
				data = notification.Body as OTATextureDialogVO;
				_PushSelf();
				informationDialogView.SetContent(data);
			}
				break;
			case "hideOTATextureDialog":
			{
				_PopSelf();
			}
				break;

		}
	}

	public void OnClose()
	{
		SendNotification ("hideOTATextureDialog");
	}

    public OTATextureDialogView informationDialogView
    {
        get { return ViewComponent as OTATextureDialogView; }
    }


    void _PopSelf()
	{

        SendNotification("notification_apply_offertool_from_single_view", true);
        MainContainer.ShowScreenMask(false);
        informationDialogView.gameObject.SetActive (false);

	}

	void _PushSelf()
	{
        SendNotification("notification_apply_offertool_from_single_view", false);
        MainContainer.ShowScreenMask(true);
        informationDialogView.gameObject.SetActive (true);
		
	}


}
