/*
 * Popup that shows an anti-cheat question and lets the player pick one of its icons. InitView
 * finds the widgets under the Anchor child, wires the icon and confirm clicks, and starts loading
 * the icon texture from an asset bundle. SetContent fills in the text and icons, preselects the
 * first icon and starts a 30-second countdown that submits the current selection when it runs out.
 * Confirming sends the answer as the selected index plus one.
 */
using Fenverix.AntiCheat.AntiCheatVO;
using UnityEngine;

namespace Fenverix.AntiCheat
{
    public class AntiCheatView : BaseView
    {
        private readonly string ATLAS_ASSETBUNDLE_PATH = "atlas/AntiCheatAtlas.unity3d";

        private readonly int AUTO_ANSWER_TIME = 30;

        public CountDown            countDown { get; private set; }//超时计时

        private UILabel             lab_questionDes;//当前问题描述

        private UISprite[]          spr_icons;  //里面的图片

        private Transform           trans_highlight;//高亮

        private UIImageButton       btn_confirm;    //确认回答

        /// <summary>
        /// Zero-based index of the highlighted icon; SetContent sets it to -1 and then immediately
        /// selects icon 0.
        /// </summary>
        private int                 curSelected;

        protected override void InitView()
        {
            base.InitView();
            Transform contentTrans = transform.Find("Anchor");
            spr_icons = contentTrans.Find("Content").GetComponentsInChildren<UISprite>();

            lab_questionDes = contentTrans.Find("Question/Label").GetComponent<UILabel>();

            trans_highlight = contentTrans.Find("HighLight");

            btn_confirm = contentTrans.Find("ImageButton").GetComponent<UIImageButton>();

            countDown = contentTrans.Find("CountDown").GetComponent<CountDown>();

            UIEventListener.Get(btn_confirm.gameObject).onClick = _go => { DoAnswer(); };
            for (int i = 0; i < spr_icons.Length; i++)
            {
                // Copies the loop index so each click handler keeps its own icon number.
                int idx = i;
                UIEventListener.Get(spr_icons[i].gameObject).onClick = _go => { AnswerSelectedHandler(idx); };
            }

            ChangeAtlas();
        }

        public void SetContent(AntiCheatVO.QuestionVO questionVO)
        {
            curSelected = -1;
            lab_questionDes.text = DataStr.getString("anticheat.question." + questionVO.questionType);

            SetQuestionIcon(questionVO.questionIcons);

            AnswerSelectedHandler(0);

            countDown.SetCountDown(AUTO_ANSWER_TIME, _go => { DoAnswer(); });
        }

        private void SetQuestionIcon(int[] icons)
        {
            for (int i = 0; i < spr_icons.Length; i++)
            {
                // Sprite names are the icon ids as text, so icons needs at least as many entries
                // as there are sprites.
                spr_icons[i].spriteName = icons[i].ToString();
            }
        }

        private void AnswerSelectedHandler(int _idx)
        {
            curSelected = _idx;
            // Moves the highlight onto the chosen icon in world space.
            trans_highlight.position = spr_icons[_idx].transform.position;
        }

        /// <summary>
        /// OTA替换题库图集
        /// </summary>
        void ChangeAtlas()
        {
            GameObject _container = transform.Find("Anchor/Content").gameObject;
            _container.gameObject.SetActive(false);//先隐藏，图集材质替换后再显示
            AssetBundleDownloader.Instance.RequestAssetBundle(OTA_UITexture.OTA_AssetBundle_Root + ATLAS_ASSETBUNDLE_PATH, GDSProxy.Instance.GetOTAResVersion(ATLAS_ASSETBUNDLE_PATH, "7"),
                (_ab) =>
                {
                    // If loading fails or the bundle is empty, the icons are shown with their
                    // current atlas artwork.
                    if (_ab == null || _ab.mainAsset == null)
                    {
                        _container.gameObject.SetActive(true);
                        return;
                    }
                    var tmpTexture = _ab.mainAsset as Texture;
                    foreach (var _spr in spr_icons)
                    {
                        // Setting the texture on each icon's atlas material changes every sprite
                        // drawn from that atlas.
                        _spr.atlas.spriteMaterial.mainTexture = tmpTexture;
                    }
                    _container.gameObject.SetActive(true);
                    // Unload(false) frees the bundle but keeps the loaded texture in use.
                    _ab.Unload(false);
                });
        }

        private void DoAnswer()
        {
            // Adding one maps indices 0 to 5 onto question types 1 to 6.
            SendMsg("anti_cheat_answer", curSelected + 1);
        }
    }
}
