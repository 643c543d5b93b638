/// <summary>
/// Four unsigned 32-bit words held together as one plain value type.
/// </summary>
struct ABCDStruct
{
    public uint A;
    public uint B;
    public uint C;
    public uint D;
}
