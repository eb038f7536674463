/*
 * Handles the boss fight notification. It takes the BossFightVO from the notification body and
 * asks VersusProxy to enter a boss battle, passing the boss's battle id as a string and the source
 * tag.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class BossFightCommand : SimpleCommand
{
	public const string BOSS_FIGHT_COMMAND = "boss_fight_command";

	public BossFightCommand()
	{
	}

	public override void Execute(INotification notification)
	{
		base.Execute(notification);
		this.BossFight(notification.Body as BossFightVO);
	}

	private void BossFight(BossFightVO bossFightVo)
	{
		// If the body is not a BossFightVO, the cast yields null and the command does nothing.
		if (bossFightVo == null)
		{
			return;
		}
		BossItemVO bossData = bossFightVo.bossData;
		VersusProxy item = Facade.RetrieveProxy("VersusProxy") as VersusProxy;
		item.EnterVersusBoss(new object[] { bossData.battleId.ToString(), bossFightVo.bossSrc });
	}
}
