namespace Veldeto.Paradox
{
    /// <summary>
    /// Values are the type codes stored in the file, so the gaps (0x7, 0x8, 0xA, 0xB, 0x11 to 0x13)
    /// must stay unassigned.
    /// </summary>
    enum PxFieldType
    {
	    Alpha = 0x1,    //contains null terminated string for all bytes
	    Date = 0x2,     //32 bit int - greg calc #
	    ShortInt = 0x3, //16 bit
	    LongInt = 0x4,  //32 bit
	    Currency = 0x5, //64 bit double 
	    Number = 0x6,	//64 bit double - IEEE 754
	    Logical = 0x9,	//boolean
	    MemoBlob = 0xc, //variable length data, size of 9 contains index to .mb file for actual value
	    BinLargeObj = 0xd,
	    FormattedMemoBlob = 0xe,
	    OLE = 0xf,
	    GraphicBlob = 0x10,
	    Time = 0x14,
	    Timestamp = 0x15,
	    AutoIncrement = 0x16,
	    BCD = 0x17,
	    Bytes = 0x18
    }
}
