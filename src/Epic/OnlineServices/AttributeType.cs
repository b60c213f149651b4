namespace Epic.OnlineServices
{
	/// <summary>
	/// Represents the type of an item in <see cref="AttributeData" />
	/// </summary>
	public enum AttributeType
	{
		/// <summary>
		/// Values follow declaration order and must stay in step with the values the SDK expects.
		/// </summary>
		Boolean,
		Int64,
		Double,
		String
	}
}
