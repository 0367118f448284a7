using System;

public static class EnumExtensions
{
    /// <summary>
    /// Backport of enum HasFlags of .NET 4.0 to .NET 3.5
    /// </summary>
    public static bool HasFlag(this Enum variable, Enum value)
    {
        // check if from the same type.
        if (variable.GetType() != value.GetType())
            throw new ArgumentException("The checked flag is not from the same type as the checked variable.");

        // Both values are widened to ulong so that any underlying enum type works. A value of 0
        // always yields true.
        ulong flagBits = Convert.ToUInt64(value);
        ulong variableBits = Convert.ToUInt64(variable);

        return (variableBits & flagBits) == flagBits;
    }
}
