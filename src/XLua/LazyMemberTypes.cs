/*
 * Kinds of member access: method, field or property get and set, or event.
 */
namespace XLua
{
   public enum LazyMemberTypes
   {
      Method = 0,
      FieldGet = 1,
      FieldSet = 2,
      PropertyGet = 3,
      PropertySet = 4,
      Event = 5
   }
}
