/*
 * Fetches alchemy entrance state and sends compose requests to the magic cabin endpoint, keeping
 * the latest entrance data as the proxy's Data. Both reply handlers go through UpdateEntranceVO,
 * which stores that data and refreshes ConfigIdMapper with the config keys before any notification
 * is sent. A compose reply first triggers the reward popup, then is converted to entrance data so
 * the same state update applies to it. GetPlayerOwnItemCount reads owned amounts from the stored
 * entrance data, so an entrance or compose reply must have been stored before it is called.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Patterns;
using Fenverix.Alchemy.AlchemyVO;
using Fenverix;
namespace Fenverix.Alchemy
{
    public class AlchemyProxy : BaseModuleProxy
    {
        public AlchemyProxy()
            : base()
        {

        }

        public string[] ConfigIdMapper { get; set; }

        public void ReqEntranceInfo()
        {
            var parameter = GenericParamter();
            parameter.Add("action", "MagicCabinService.magicCabinInfo");
            Post<EntranceVO>("api/magicCabin/magicCabinInfo.php", parameter, EntranceInfoHandler);
            
        }

        public void ReqComposeItem(int _itemId)
        {
            Dictionary<string, string> parameter = GenericParamter();
            parameter.Add("action", "MagicCabinService.magicCabinItem");
            parameter.Add("magicCabinId", _itemId.ToString());
            Post<AlchemyResultVO>("api/magicCabin/magicCabinInfo.php", parameter, AlchemyHandler);
        }


        private void EntranceInfoHandler(EntranceVO _vo)
        {
            UpdateEntranceVO(_vo);
            SendNotification("module_alchemy_enter", _vo);
        }

        private void AlchemyHandler(AlchemyResultVO _vo)
        {
            SendNotification("show_anniversary_gift_view", new GiftVO(ItemHelper.ConvertToBaseItemVoArray(_vo.reward)));
            EntranceVO entranceVo = _vo.ConvertToEntranceVO();
            UpdateEntranceVO(entranceVo);
            SendNotification("moudle_alchemy_compose", entranceVo);
        }

        private void UpdateEntranceVO(EntranceVO _vo)
        {
            this.Data = _vo;
            UpdateConfigIdMapper(_vo.config);
        }

        private void UpdateConfigIdMapper(IDictionary<string, FormularVO> _config)
        {
            // The existing array is reused when it is long enough; CopyTo then writes the keys
            // from index 0 in the dictionary's enumeration order.
            if (ConfigIdMapper == null || ConfigIdMapper.Length < _config.Count)
            {
                ConfigIdMapper = new string[_config.Count];
            }
            _config.Keys.CopyTo(ConfigIdMapper, 0);
        }

        public int GetPlayerOwnItemCount(CommonlyVO.BaseItemVO _vo)
        {
            PlayerItemVO playerItemVo = (this.Data as EntranceVO).allMagicCabinIdItemCard;
            if (playerItemVo == null)
            {
                return 0;
            }

            int itemType = _vo.type;
            int itemSubType = _vo.subtype;
            int itemAmount = 0;

            switch (itemType)
            {
                // Type 2 items are counted by a subtype and quality key, with quality raised to at
                // least 1; for example, subtype 7 with specialType 0 looks up "7_1".
                case 2:
                    if (playerItemVo.cards != null)
                    {
                        int qualityLevel = Mathf.Max(1, _vo.specialType);
                        string cardKey = string.Format("{0}_{1}", itemSubType, qualityLevel);

                        playerItemVo.cards.TryGetValue(cardKey, out itemAmount);
                    }
                    break;
                default:
                    if (playerItemVo.items != null)
                    {
                        // Other types are looked up by subtype alone; a missing key leaves
                        // itemAmount at 0 through TryGetValue.
                        playerItemVo.items.TryGetValue(itemSubType.ToString(), out itemAmount);
                    }
                    break;

            }

            return itemAmount;
        }

    }
}
