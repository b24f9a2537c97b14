/// <summary>
/// Mutable integer holder that HObject uses for its object and network ids.
/// </summary>
public class ObjectID
{
    public int ID { get; set; }
}
