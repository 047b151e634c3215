/*
 * One header field entry: type and byte size from the field table, then the name pointer and name
 * that PxHeader fills in later.
 */
namespace Veldeto.Paradox
{
    class PxFieldInfo
    {
        public PxFieldType FieldType { get; set; }
        public int FieldSize { get; set; }
        public int FieldNamePtr { get; set; }
        public object FieldValue { get; set; }
        public string FieldName { get; set; }

        public static PxFieldInfo New(PxFieldType type, int size)
        {
            return new PxFieldInfo() { FieldType = type, FieldSize = size };
        }
    }
}
