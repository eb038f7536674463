using System;

/// <summary>
/// Tracks a page index, normally in [MIN_PAGE, MAX_PAGE). PageChanged fires on every assignment,
/// even when the value does not change.
/// </summary>
public class PageController : IPageController
{
	/// <summary> Loop type. </summary>
	public enum LoopType
	{
		None,
		/// <summary> The ciecle. </summary>
		Ciecle,
		/// <summary> The ping pong. </summary>
		PingPong
	}

	#region member variable
	/// <summary> The m_crrent page. </summary>
	private int m_crrentPage;
	/// <summary> The Minimum page. </summary>
	public readonly int MIN_PAGE;
	/// <summary> The max page. </summary>
	public readonly int MAX_PAGE;
	/// <summary> The type of the m_loop. </summary>
	readonly LoopType m_loopType;
	/// <summary> The m_page adder. </summary>
	int m_pageAdder;
	#endregion


	#region constructor & initialize method
	/// <summary>
	/// Initializes a new instance of the <see cref="PageController"/> class.
	/// </summary>
	/// <param name="_maxPage">_max page.</param>
	/// <param name="_minPage">_min page.</param>
	/// <param name="_type">_type.</param>
	/// <param name="_adder">_adder.</param>
	public PageController( int _maxPage, int _minPage = 0, LoopType _type = LoopType.None, int _adder = 1 )
	{
		MAX_PAGE = _maxPage;
		MIN_PAGE = _minPage;
		m_pageAdder = _adder;
		m_loopType = _type;
		// Starts at MIN_PAGE without raising PageChanged.
		m_crrentPage = MIN_PAGE;
	}
	#endregion


	#region event raiser
	/// <summary>
	/// Occurs when page changed.
	/// </summary>
	public event EventHandler PageChanged;

	/// <summary>
	/// Raises the page changed event.
	/// </summary>
	/// <param name="_page">_page.</param>
	void RaisePageChanged( int _page )
	{
		if ( PageChanged != null )
		{
			PageChanged( this, new StructEventArgs<int>( _page ) );
		}
	}
	#endregion


	#region private method
	/// <summary>
	/// Adjusts the page.
	/// </summary>
	/// <returns>The page.</returns>
	/// <param name="_newVale">_new vale.</param>
	private int AdjustPage( int _newVale )
	{
		switch ( m_loopType )
		{
			// None keeps out-of-range values as they are. PingPong has no case here and behaves
			// the same.
			case LoopType.None:
				break;
			case LoopType.Ciecle:
				// Wraps to the opposite end and ignores any overshoot. With min 0 and max 5: -1
				// becomes 4 and 5 becomes 0. With adder 2, page 4 + 2 = 6 becomes 0.
				if ( MinBoard( _newVale ) )
				{
					_newVale = MAX_PAGE - 1;
				}

				if ( MaxBoard( _newVale ) )
				{
					_newVale = MIN_PAGE;
				}
				break;
		}

		return _newVale;
	}
	#endregion



	#region public method

	#region get method

	/// <summary>
	/// Gets the current page.
	/// </summary>
	/// <value>The current page.</value>
	public int CurrentPage
	{
		get
		{
			return m_crrentPage;
		}
		set
		{
			// The event is raised after adjustment, so handlers receive the stored page.
			m_crrentPage = AdjustPage( value );

			RaisePageChanged( m_crrentPage );
		}
	}


	#endregion


	#region action method
	/// <summary>
	/// Nexts the page.
	/// </summary>
	public void NextPage()
	{
		CurrentPage += m_pageAdder;
	}

	/// <summary>
	/// Prevs the pgae.
	/// </summary>
	public void PrevPgae()
	{
		CurrentPage -= m_pageAdder;
	}

	/// <summary>
	/// Resets the page.
	/// </summary>
	public void ResetPage()
	{
		CurrentPage = MIN_PAGE;
	}

	/// <summary>
	/// Whether the value is below the minimum page.
	/// </summary>
	/// <param name="_value">_value.</param>
	bool MinBoard( int _value )
	{
		return _value < MIN_PAGE;
	}

	/// <summary>
	/// Whether the value reaches the max page.
	/// </summary>
	/// <param name="_value">_value.</param>
	bool MaxBoard( int _value )
	{
		return _value >= MAX_PAGE;
	}

	#endregion


	#endregion
}
