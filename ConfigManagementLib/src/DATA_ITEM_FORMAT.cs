namespace ConfigManagementLib
{
    /// <summary>
    /// The DataSize a DataItem is written with (the first field of a data item in a sysproc file);
    /// FLOAT is the 8 of "8,0.0,7,9,3,0,\"m3s\"".
    /// </summary>
    public static class DATA_ITEM_FORMAT
    {
        public const int FLOAT = 8;
    }
}
