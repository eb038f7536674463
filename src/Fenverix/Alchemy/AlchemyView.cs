/*
 * Shows alchemy formulas in a fixed pool of 20 item views. InitView builds the pool under the list
 * container and wires each item's compose click. SetContent fills the first items from the config
 * values and hides the rest, so formulas past the twentieth never appear. A compose click is
 * re-raised as a view event for the mediator.
 */
using Fenverix.Alchemy;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenverix.Alchemy
{
	public class AlchemyView : BaseView
	{
		[ SerializeField ]
		AlchemyFormularView formularPrefab;

		private Action SetFormularContent;
		List<AlchemyFormularView> m_formularViewList = new List<AlchemyFormularView>( );
		/// <summary>
		/// Size of the item pool created once in InitView.
		/// </summary>
		readonly int PER_PAGE_COUNT = 20;

		public AlchemyView( )
		{

		}

		public void SetContent( AlchemyVO.EntranceVO _entranceVo, bool _resetPage = false )
		{
			// The array follows the dictionary's enumeration order, and slot i shows the i-th
			// value.
			var values = new AlchemyVO.FormularVO[ _entranceVo.config.Count ];
			_entranceVo.config.Values.CopyTo( values, 0 );

			SetFormular( values );

			if ( _resetPage )
			{
				ResetPage( );
			}
		}

		protected override void InitView( )
		{
			var Container = transform.Find( "FormulaList/Content/Container" ).gameObject;

			Action<int, AlchemyFormularView> SetItemAttribute = ( ( _index, _newItem ) =>
			{
				_newItem.ComposeClick = this.ComposeClickHandler;
				_newItem.Index = _index;
				// Rows are stacked 100 units apart at x -457; index 3, for example, sits at y
				// -300.
				_newItem.transform.localPosition = new Vector3( -457, -100 * _index, 0 );
			} );

			m_formularViewList.AddRange( InstantiateHelper.MulitInstantiate<AlchemyFormularView>( Container, formularPrefab, PER_PAGE_COUNT, SetItemAttribute ) );

			ResetPage( );
		}

		void SetFormular( AlchemyVO.FormularVO[] _formularVos )
		{
			// A null array counts as empty and hides every slot.
			var formularLength = _formularVos == null ? 0 : _formularVos.Length;

			for ( var i = 0; i < m_formularViewList.Count; i++ )
			{
				// With 5 formulas, slots 0 to 4 are filled and 5 to 19 hidden; with 25, only the
				// first 20 are shown.
				m_formularViewList[ i ].gameObject.SetActive( i < formularLength );

				if ( i < formularLength )
				{
					m_formularViewList[ i ].SetContent( _formularVos[ i ] );
				}
			}
		}

		void ComposeClickHandler( object _sender, EventArgs _args )
		{
			// Forwards the int carried by the item's click args under the event name the mediator
			// handles for composing.
			var id = ( _args as StructEventArgs<int> ).Data;

			RaiseViewEvent( new NotificationArgs( "moudle_alchemy_compose", id ) );

		}

		void ResetPage( )
		{
			// Moves the scroll panel back to its start; used after building the pool and when
			// entering.
			var draggablePanle = transform.Find( "FormulaList/Content" ).GetComponent<UIDraggablePanel>( );
			draggablePanle.ResetPosition( );
		}
	}
}
