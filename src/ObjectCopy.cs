using System.Text.Json;

public class ObjectCopy
{
    /// <summary>
    /// A deep copy of the public properties.
    /// </summary>
    public static T ToObjectCopy<T>(T obj)
    {
        return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(obj));
    }
}
