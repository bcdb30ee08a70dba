using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace TrafficRacerUtility
{
    /// <summary>
    /// Binary file of [Serializable] objects, written and read by BinaryFormatter.
    /// Reading a missing, foreign or broken file throws.
    /// </summary>
    public static class DataSerializer
    {
        public static void WriteToBinaryFile<T>(string filePath, T objectToWrite)
        {
            using (Stream stream = File.Open(filePath, FileMode.Create))
            {
                new BinaryFormatter().Serialize(stream, objectToWrite);
            }
        }

        public static T ReadFromBinaryFile<T>(string filePath)
        {
            using (Stream stream = File.Open(filePath, FileMode.Open))
            {
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
