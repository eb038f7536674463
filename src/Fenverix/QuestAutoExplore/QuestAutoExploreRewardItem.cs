/*
 * Shows one line of the reward feed and hides itself when given null or empty text.
 */
using UnityEngine;

namespace Fenverix.QuestAutoExplore
{
    public class QuestAutoExploreRewardItem : MonoBehaviour
    {
        [SerializeField]
        private UILabel lab_des;

        public void SetContent(string str)
        {
            gameObject.SetActive(string.IsNullOrEmpty(str) == false);
            lab_des.text = str;
        }
    }
}
