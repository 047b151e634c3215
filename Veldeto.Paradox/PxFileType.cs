/*
 * Values of the header's file-type byte; PxHeader skips field-name reading for PrimaryIndex,
 * SecondaryIndex and SecIndexYG.
 */
namespace Veldeto.Paradox
{
    enum PxFileType 
    {
        IndexedDb = 0x00,
        PrimaryIndex = 0x01,
        NonIndexedDb = 0x02,
        NonIncSecIndex = 0x03,
        SecondaryIndex = 0x04,
        IncSecIndex = 0x05,
        NonIncSecIndexXG = 0x06,
        SecIndexYG = 0x07,
        IncSecIndexXG = 0x08
    }
}
