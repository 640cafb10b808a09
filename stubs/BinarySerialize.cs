namespace BinarySerialize
{
    public static class BinSerialize
    {
    }
}
