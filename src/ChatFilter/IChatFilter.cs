namespace ChatFilter
{
	/** A check run on every outgoing chat message; filters run in ascending FilterLevel order. */
	public interface IChatFilter
	{
		/// <summary>
		/// Sort key: lower values run first. Filter takes the text by ref, so a filter may rewrite
		/// it.
		/// </summary>
		int FilterLevel { get; }

		/** Returns false to block the message. */
		bool Filter(ref string res);
	}
}
