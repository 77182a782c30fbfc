/*
 * Lets a type fill itself from a byte array, starting at an offset passed by reference.
 */
namespace BRITEZA.RENRILIN.Entity.Interface
{
    /// <summary>
    /// 从字节流读取
    /// </summary>
    public interface ILoad
    {
        void Load(byte[] blob, ref int i);
    }
}
