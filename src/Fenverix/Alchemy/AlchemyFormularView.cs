using System;
using UnityEngine;

namespace Fenverix.Alchemy
{
	/// <summary>
	/// 炼金配方列表项: 点击合成时把自己的序号发给列表
	/// </summary>
	public class AlchemyFormularView : MonoBehaviour
	{
		public EventHandler ComposeClick;
		public int Index;

		private AlchemyVO.FormularVO m_formularVo;

		public void SetContent( AlchemyVO.FormularVO _formularVo )
		{
			m_formularVo = _formularVo;
		}

		// 合成按钮 (UIButtonMessage)
		void OnClickCompose( GameObject _go )
		{
			if ( m_formularVo != null && ComposeClick != null )
			{
				ComposeClick( this, new StructEventArgs<int>( Index ) );
			}
		}
	}
}
