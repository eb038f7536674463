/*
 * Sends guild boss requests to the server and rebroadcasts each typed reply as a PureMVC
 * notification. Every public request method builds a form dictionary with an "action" entry plus
 * its own parameters. It posts that form either to a per-action PHP endpoint or to the shared
 * "gateway.php", depending on GuildProxy.GUILD_SERVICE_POST. The matching handler receives the
 * parsed reply and publishes it under a fixed notification name for whatever is registered to hear
 * it. The proxy keeps no state of its own between calls.
 */
using System.Collections.Generic;
using PureMVC.Patterns;

public class GuildBossProxy : Proxy
{
    /// <summary>
    /// The new modifier hides the base NAME, so the proxy is registered and retrieved under this
    /// string.
    /// </summary>
    public new const string NAME = "GuildBossProxy";
    public GuildBossProxy() : base(NAME)
    {
    }

    public void GetGuildBossList(string id)
    {
        Dictionary<string, string> member = new Dictionary<string, string>
        {
            { "action", "GuildService.getGuildBoss" },
            { "id", id },
        };
        // Both routes post the same fields, so only the URL changes when the flag flips.
        if (GuildProxy.GUILD_SERVICE_POST)
        {
            DServerConnection.instance.Post<GuildBossList>("api/guild/getguildboss.php", member, GetGuildBossListHandler, null);
        }
        else
        {
            DServerConnection.instance.Post<GuildBossList>("gateway.php", member, GetGuildBossListHandler, null);
        }
    }

    private void GetGuildBossListHandler(GuildBossList vo)
    {
        // This reply goes out under "guildBossList", separate from the boss detail name used by
        // the unleash and view replies.
        base.SendNotification("guildBossList", vo);
    }
    
    public void UnleashBoss(GuildBossVO vo)
    {
        Dictionary<string, string> member = new Dictionary<string, string>
        {
            { "action", "GuildService.unleashBoss" },
            { "bossId", vo.bossId.ToString() },
        };
        
        if (GuildProxy.GUILD_SERVICE_POST)
        {
            DServerConnection.instance.Post<ViewBossVO>("api/guild/unleashboss.php", member, UnleashBossHandler, null);
        }
        else
        {
            DServerConnection.instance.Post<ViewBossVO>("gateway.php", member, UnleashBossHandler, null);
        }
    }

    private void UnleashBossHandler(ViewBossVO vo)
    {
        // UnleashBoss and ViewBoss both reply with ViewBossVO under "module_guild_boss", so a
        // listener cannot tell which request produced it.
        base.SendNotification("module_guild_boss", vo);
    }
    
    public void ViewBoss(int battleId)
    {
        Dictionary<string, string> member = new Dictionary<string, string>
        {
            { "action", "GuildService.viewBoss" },
            { "battleId", battleId.ToString() },
        };
        
        if (GuildProxy.GUILD_SERVICE_POST)
        {
            DServerConnection.instance.Post<ViewBossVO>("api/guild/viewboss.php", member, ViewBossHandler, null);
        }
        else
        {
            DServerConnection.instance.Post<ViewBossVO>("gateway.php", member, ViewBossHandler, null);
        }
    }

    private void ViewBossHandler(ViewBossVO vo)
    {
        base.SendNotification("module_guild_boss", vo);
    }

    /// <summary>
    /// continueFight is sent as integer text, defaulting to "0", so passing 1 sends "continue"="1".
    /// The battle id is read through bossVO.battle.boss, so that chain must be populated or a
    /// NullReferenceException is thrown before anything is posted.
    /// </summary>
    public void FightBoss(ViewBossVO bossVO, ChildBossVO childVO, int continueFight = 0)
    {
        Dictionary<string, string> member = new Dictionary<string, string>
        {
            { "action", "GuildService.battle" },
            { "battleId", bossVO.battle.boss.battleId.ToString() },
            { "childId", childVO.childId.ToString() },
            { "continue", continueFight.ToString() }
        };
        
        if (GuildProxy.GUILD_SERVICE_POST)
        {
            DServerConnection.instance.Post<GuildBossBattle>("api/guild/battle.php", member, FightBossHandle, null);
        }
        else
        {
            DServerConnection.instance.Post<GuildBossBattle>("gateway.php", member, FightBossHandle, null);
        }
    }

    private void FightBossHandle(GuildBossBattle vo)
    {
        // Touch input is disabled before the battle notification is sent, and this handler does
        // not re-enable it.
        MainContainer.DisableTouch(true);
        base.SendNotification("module_guild_boss_battle", vo);
    }

    public void GetResult(int battleID)
    {
        Dictionary<string, string> member = new Dictionary<string, string>
        {
            { "action", "GuildService.viewResult" },
            { "battleId", battleID.ToString() }
        };
        
        if (GuildProxy.GUILD_SERVICE_POST)
        {
            DServerConnection.instance.Post<GuildBossResult>("api/guild/viewresult.php", member, GetResultHandler, null);
        }
        else
        {
            DServerConnection.instance.Post<GuildBossResult>("gateway.php", member, GetResultHandler, null);
        }
    }
    
    public void GetResultHandler(GuildBossResult vo)
    {
        // FixData runs only on this path, and RollDiceHandler skips it.
        vo.FixData();
        base.SendNotification("module_guild_boss_result", vo);
    }
    
    public void RollDice(int battleID)
    {
        Dictionary<string, string> member = new Dictionary<string, string>
        {
            { "action", "GuildService.roll" },
            { "battleId", battleID.ToString() }
        };
        
        if (GuildProxy.GUILD_SERVICE_POST)
        {
            DServerConnection.instance.Post<GuildBossResult>("api/guild/roll.php", member, RollDiceHandler, null);
        }
        else
        {
            DServerConnection.instance.Post<GuildBossResult>("gateway.php", member, RollDiceHandler, null);
        }
    }
    
    public void RollDiceHandler(GuildBossResult vo)
    {
        // GetResult and RollDice publish under the same notification name, so this flag lets a
        // listener tell that a result came from a dice roll.
        vo.isRoll = true;
        base.SendNotification("module_guild_boss_result", vo);
    }
}
