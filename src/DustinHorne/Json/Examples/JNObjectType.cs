/*
 * Distinguishes base-class objects from subclass objects in the Json.NET subtype examples.
 */
namespace DustinHorne.Json.Examples
{
  public enum JNObjectType
  {
    BaseClass,
    SubClass,
  }
}
