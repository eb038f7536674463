/*
 * Requests an event's reward preview from the server, given either an event object or a "type_id"
 * string. The reply is shown through the reward_preview_show notification, or an error dialog is
 * shown when it carries no config.
 */
using Fenverix.RewardPreview;
using Fenverix.Pandora;

namespace Fenverix.RewardPreview
{
    public class RewardPreviewProxy : PureMVC.Patterns.Proxy
    {
        public RewardPreviewProxy(string _name) : base(_name) { }

        public void GetRewardPreview(EventBaseVO _event)
        {
            GetRewardPreview(_event.eventType, _event.eventId);
        }

        public void GetRewardPreview(string _event)
        {
            // Null or empty input throws before any request is made.
            if(string.IsNullOrEmpty(_event))
                throw new System.NullReferenceException();
            int _eventType, _eventId;//0_10001
            SplitEventString(_event, out _eventType, out _eventId);
            GetRewardPreview(_eventType, _eventId);
        }


        void GetRewardPreview(int _eventType, int _eventId)
        {
            var _parameter = new System.Collections.Generic.Dictionary<string, string>();
            _parameter.Add("action", "PreviewRewardConfigService.getRewardConfig");
            _parameter.Add("eventType", _eventType.ToString());
            _parameter.Add("eventId", _eventId.ToString());
            DServerConnection.instance.Post<PreviewBaseVO>("api/eventpreviewrewardconfig/getrewardconfig.php", _parameter, _vo =>
            {
                // A missing reply or a missing config shows error.10947 instead of the preview.
                if (_vo == null || _vo.RewardRareConfig == null)
                {
                    ConfirmationExtension.GetConfirmationVO("error.10947").ShowConfimView();
                }
                else
                    SendNotification("reward_preview_show", _vo);
            });
        }

        void SplitEventString(string _event, out int eventType, out int eventId)
        {
            // "3_20005" splits into type 3 and id 20005. A part that does not parse gives 0, and a
            // string with no underscore fails on the second index.
            var _nums = _event.Split(new char[]{'_'});
            int.TryParse(_nums[0], out eventType);
            int.TryParse(_nums[1], out eventId);
        }
    }

    public class PreviewBaseVO : BaseVO
    {
        public RewardRareConfigVO RewardRareConfig;
    }

    public class RewardRareConfigVO
    {
        public int id;
        public int eventType;
        public int eventId;
        public string description;
        public RareItemVO[] RewardRare;
    }

    public class RareItemVO
    {
        public string cardId;
        public int rare;
    }
}
