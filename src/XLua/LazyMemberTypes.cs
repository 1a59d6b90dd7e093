/*
 * Member access kinds: method, field and property get or set, event.
 */
namespace XLua
{
    public enum LazyMemberTypes
    {
        Method,
        FieldGet,
        FieldSet,
        PropertyGet,
        PropertySet,
        Event
    }
}
