/*
 * Immutable name/value pair that a debug provider returns for one overlay row on each refresh.
 */
namespace XPool
{
    public class DebugItemDto
    {
        public string Value { get; }
        public string ValueName { get; }

        public DebugItemDto(string valueName, string value)
        {
            ValueName = valueName;
            Value = value;
        }
    }
}
