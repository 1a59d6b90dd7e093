/*
 * Implementers expose one read-only object through the Target property.
 */
namespace XLua
{
    public interface RawObject
    {
        object Target { get; }
    }
}
