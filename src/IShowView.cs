using System;

/**
 * A sub view of the card prayer that is built once and then shown or hidden.
 */
public interface IShowView
{
	Action<bool> OnShow { get; set; }

	void InitView();

	void ShowView(bool show = true);
}
