/*
 * Drives the arena lobby module. "module_pvp" asks PVPProxy for the big arena, and the loaded
 * answer is kept in mInnerData. If the module is active the answer is shown at once; otherwise the
 * module is pushed and OnModuleSwitchedIn shows it. A room picked in the view is tagged with the
 * big arena's id and sent on as the small-arena preload. A status update replaces the matching
 * child in mInnerData without redrawing, and an expiry fetches the rooms again only while the
 * module is active.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// The arena lobby (module_arena_lobby), opened by "module_pvp" (the arena button of the PvP mode selection, or an
/// "Arena_N" link that sets PVPProxy.eventBigArenaId): asks PVPProxy for the arena rooms, shows them and enters the
/// room picked (SmallArenaMediator takes "pvp_small_arena_preload"). A room's status comes back from the small arena;
/// an expired room has the rooms asked again.
/// </summary>
public class ArenaLobbyMediator : ModuleMediator
{
    public const string NAME = "ArenaLobbyMediator";

    private ArenaLobbyView mInnerView;
    private BigArenaVO mInnerData;

    public ArenaLobbyMediator(ArenaLobbyView view) : base(NAME, view)
    {
        mInnerView = view;
        view.enterHandler += OnEnter;
    }

    public override string GetModuleName()
    {
        return NameHelper.module_arena_lobby;
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add(Trigger.MODULE_PVP);
        list.Add(Trigger.PVP_BIG_ARENA_LOADED);
        list.Add("pvp_lobby_entrance_expire_update");
        list.Add("pvp_refresh_one_small_arena_status");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case Trigger.MODULE_PVP:
                pvpProxy.GetBigArena();
                break;

            case Trigger.PVP_BIG_ARENA_LOADED:
                mInnerData = notification.Body as BigArenaVO;
                if (isActive)
                {
                    ShowContent();
                }
                else
                {
                    Push(false);
                }
                break;

            case "pvp_lobby_entrance_expire_update":
                if (isActive)
                {
                    pvpProxy.GetBigArena();
                }
                break;

            case "pvp_refresh_one_small_arena_status":
                SmallArenaVO room = notification.Body as SmallArenaVO;
                // The mInnerData check ends the loop at once when no big arena has loaded yet.
                // Every child with the same childId is replaced, and a room with no match is
                // dropped.
                for (int i = 0; mInnerData != null && i < mInnerData.children.Length; i++)
                {
                    if (mInnerData.children[i].childId == room.childId)
                    {
                        mInnerData.children[i] = room;
                    }
                }
                break;
        }
    }

    public override void OnModuleSwitchedIn()
    {
        MainContainer.SetOTABackground("bg_pvp", true);
        ShowContent();
        SoundHelper.PlayBG("AMB/ArenaCrowd", true, 1);
    }

    public override void OnModuleSwitchedOut()
    {
        SoundHelper.PlayDefaultBG();
    }

    void ShowContent()
    {
        mInnerView.SetContent(mInnerData, PVPProxy.eventBigArenaId);
        // Cleared after one show, so later shows no longer mark the room the link asked for.
        PVPProxy.eventBigArenaId = 0;
    }

    void OnEnter(object sender, SimpleEventArgs args)
    {
        SmallArenaVO room = args.data as SmallArenaVO;
        // The room takes its big arena id from the last loaded data before it goes to the small
        // arena.
        room.bigArena = mInnerData.bigArenaId;
        SendNotification(Trigger.PVP_SMALL_ARENA_PRELOAD, room);
    }

    /// <summary>
    /// Looked up from the facade on each use rather than cached.
    /// </summary>
    PVPProxy pvpProxy
    {
        get { return Facade.RetrieveProxy(PVPProxy.NAME) as PVPProxy; }
    }
}
