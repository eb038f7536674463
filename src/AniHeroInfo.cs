/*
 * Animates the HP, attack and level labels of a hero or card preview. On the first Preview call it
 * attaches a JumpingNumber to each stat label and a TweenScale to the level label, then passes in
 * numbers, max values, sound and plus-sign flags. The DeckItemVO overloads reduce an item, or a
 * new item against an old one, to plain numbers and hand them to the integer Preview.
 */
using UnityEngine;

public class AniHeroInfo : MonoBehaviour {    
    private JumpingNumber aniHP = null;
    private JumpingNumber aniATK = null;
    private TweenScale aniLevel = null;

    private bool mInit = false;
    private string mLastLevel = null;

    public UILabel lb_HP;
    public UILabel lb_ATK;
    public UILabel lb_level;

    /// <summary>
    /// Animators already on a label are reused and only missing ones are added; an unassigned label
    /// keeps a null animator and is skipped afterwards.
    /// </summary>
    private void DoInit(){
        if(lb_HP!=null){
            aniHP = lb_HP.GetComponent<JumpingNumber>();
            if(aniHP==null) aniHP = lb_HP.gameObject.AddComponent<JumpingNumber>();
        }
        if(lb_ATK!=null){            
            aniATK = lb_ATK.GetComponent<JumpingNumber>();
            if(aniATK==null) aniATK = lb_ATK.gameObject.AddComponent<JumpingNumber>();
        }
        if(lb_level!=null){
            aniLevel = lb_level.GetComponent<TweenScale>();
            if(aniLevel==null){
                aniLevel = lb_level.gameObject.AddComponent<TweenScale>();
                // Range and duration are set only on a newly added tween, so an existing
                // TweenScale keeps its own settings.
                aniLevel.from = new Vector3(64,64,1);
                aniLevel.to = new Vector3(40,40,1);
                aniLevel.duration = 0.5f;
            }        
        }
        mInit = true;
    }

    public void SetColor(Color color){
        if(aniHP!=null) aniHP.SetColor(color);
        if(aniATK!=null) aniATK.SetColor(color);
    }

    public bool HasPlusSymbol{
        set{
            if(aniHP!=null) aniHP.HasPlusSymbol = value;
            if(aniATK!=null) aniATK.HasPlusSymbol = value;
        }            
    }

    public void Preview(int HP, int ATK, int LV, bool bSound=false, bool bHyphenInsteadOf0=false, bool bHasPlusSymbol=false, int maxHP=0, int maxATK=0){
        if(!mInit) DoInit();
        // A negative stat or a level of zero or below counts as no data and takes the clearing
        // branch.
        if(HP>=0 && ATK>=0 && LV>0){
            if(aniHP!=null){                
                aniHP.bNeedSound = bSound;
                // Zero HP with the hyphen flag shows a dash and then still assigns 0; the plus
                // flag is applied only to nonzero HP.
                if(HP==0){
                    if(bHyphenInsteadOf0)
                        aniHP.SetInstantly("-",0);
                }else aniHP.HasPlusSymbol = bHasPlusSymbol;    
                aniHP.number = HP;
                aniHP.maxNumber = maxHP;
            }

            if(aniATK!=null){
                aniATK.bNeedSound = bSound;
                aniATK.HasPlusSymbol = bHasPlusSymbol;
                aniATK.number = ATK;
                aniATK.maxNumber = maxATK;
            }

            // The level pop plays only when the level text changes: previews at 5 then 5 play
            // once, at 5 then 6 play twice.
            if(aniLevel!=null && mLastLevel!=LV.ToString()){
                mLastLevel = LV.ToString();
                aniLevel.ResetToBegin();
                aniLevel.Play(true);            
            }
        }else{
            // Forgetting the level makes the next valid preview replay the tween, even at the same
            // level.
            mLastLevel = null;
            if(bHyphenInsteadOf0){
                if(aniHP!=null) aniHP.SetInstantly("-",0);
                if(aniATK!=null) aniATK.SetInstantly("-",0);
            }else{
                if(aniHP!=null) aniHP.number = 0;
                if(aniATK!=null) aniATK.number = 0;
            }
        }
    }

    public void Preview (DeckItemVO vo, DeckItemVO oldVO, bool bSound=false, bool bHyphenInsteadOf0=false){
        int hp,atk,lv;
        int previewMaxHP = 0;
        int previewMaxATK = 0;
        bool bHasPlusSymbol = false;
        if(vo!=null){
            if(oldVO!=null){
                // Against an old item the labels show signed gains, e.g. 120 over 100 shows 20; a
                // lower new value gives a negative delta, which the integer Preview treats as no
                // data.
                hp = vo.HP - oldVO.HP;
                atk = vo.ATK - oldVO.ATK;
                // Zero means no preview max and is passed on unchanged; e.g. 150 over an old 100
                // gives 50.
                if(vo.previewMaxHP != 0)
                    previewMaxHP = vo.previewMaxHP - oldVO.HP;
                if(vo.previewMaxATK != 0)
                    previewMaxATK = vo.previewMaxATK - oldVO.ATK;
                bHasPlusSymbol = true;
            }else{
                hp = vo.HP;
                atk = vo.ATK;
                previewMaxHP = vo.previewMaxHP;
                previewMaxATK = vo.previewMaxATK;
            }
            lv = vo.level;
        }else{
            hp = -1;
            atk = -1;
            lv = -1;
        }

        Preview(hp, atk, lv, bSound, bHyphenInsteadOf0, bHasPlusSymbol, previewMaxHP, previewMaxATK);
    }

    public void Preview(DeckItemVO vo, bool bSound=false){
        Preview(vo,null,bSound);
    }
}
