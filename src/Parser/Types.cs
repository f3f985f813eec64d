namespace Parser
{
	/// <summary>Kind of a parsed class; Object is a plain class.</summary>
	public enum ClassTypes
	{
		Object,
		Interface,
		ValueType,
		Enum,
		Delegate
	}

	/// <summary>A plain field, one placed at a .data label ("at"), or one with a value.</summary>
	public enum FieldTypes
	{
		Normal,
		DataLabel,
		Value
	}
}
