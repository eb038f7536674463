using System;

/// <summary>
/// Pages through a range of page numbers (see PageController).
/// </summary>
public interface IPageController
{
	/** raised with StructEventArgs&lt;int&gt; holding the new page */
	event EventHandler PageChanged;

	int CurrentPage { get; set; }

	void NextPage();

	void PrevPgae();

	void ResetPage();
}
