/*
 * Shows one alchemy recipe row. SetContent fills the material slots, the product and the daily and
 * total remaining counts, and keeps the recipe so that a compose click can be reported. The
 * compose button raises ComposeClick carrying Index, so the list can tell which row was pressed.
 */
using System;
using UnityEngine;

namespace Fenverix.Alchemy
{
	/// <summary>
	/// 炼金配方列表项: 显示配方的材料和数量、合成结果和剩余次数; 点击合成时把自己的序号发给列表
	/// </summary>
	public class AlchemyFormularView : MonoBehaviour
	{
		public EventHandler ComposeClick;
		public int Index;

		// 材料 (as many as the prefab holds), 合成结果, 今日剩余次数 / 总剩余次数
		public CommonReward[] sourceItems;
		public CommonReward productItem;
		public UILabel leftTimesLabel;
		public UILabel leftTotalTimesLabel;

		private AlchemyVO.FormularVO m_formularVo;

		public void SetContent( AlchemyVO.FormularVO _formularVo )
		{
			m_formularVo = _formularVo;
			// A null material list counts as empty. Slots past the recipe's materials are hidden,
			// so three slots with two materials hide the third.
			CommonlyVO.BaseItemVO[] sources = _formularVo.SourceItems ?? new CommonlyVO.BaseItemVO[ 0 ];
			for ( int i = 0; i < sourceItems.Length; i++ )
			{
				sourceItems[ i ].gameObject.SetActive( i < sources.Length );
				if ( i < sources.Length )
				{
					sourceItems[ i ].SetItem( sources[ i ] );
				}
			}
			CommonlyVO.BaseItemVO[] products = _formularVo.ProductItems;
			// Only the first product is shown; with no product, SetItem gets null.
			productItem.SetItem( products == null || products.Length == 0 ? null : products[ 0 ] );
			leftTimesLabel.text = _formularVo.leftTimes + "/" + _formularVo.dailyTimes;
			leftTotalTimesLabel.text = _formularVo.leftTotalTimes + "/" + _formularVo.totalNumber;
		}

		// 合成按钮 (UIButtonMessage)
		void OnClickCompose( GameObject _go )
		{
			// No event is raised before SetContent has run or while nobody listens.
			if ( m_formularVo != null && ComposeClick != null )
			{
				ComposeClick( this, new StructEventArgs<int>( Index ) );
			}
		}
	}
}
