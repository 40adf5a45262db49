/*
 * Deep-copies a graph by binary-serializing it to memory and reading it back, so every object in
 * it must be serializable.
 */
namespace Util
{
  public static class ObjectCloner
  {
      public static T DeepClone<T>(T obj)
      {
          using (var ms = new System.IO.MemoryStream())
          {
              var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
              formatter.Serialize(ms, obj);
              // Rewind so Deserialize reads from the first written byte.
              ms.Position = 0;

              return (T) formatter.Deserialize(ms);
          }
      }
  }
}
