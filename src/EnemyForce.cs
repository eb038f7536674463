/*
 * Rival side of an army battle: reports actor "rival" and supplies the rival squads and combos.
 */
using UnityEngine;

public class EnemyForce : ArmyForce {

    public override string GetActor() {
        return "rival";
    }

    public override ArmyVO[] GetArmyList() {
        return mBattle.rivalSquads;
    }

    public override ArmyComboVO[][] GetComboList() {
        return mBattle.rivalCombos;
    }
}
