/*
 * Holds one server reply. The constructor sets the command number, usability flag and body once;
 * the private setters keep them fixed afterwards.
 */
namespace BRITEZA.RENRILIN.Entity.Interface
{
    /// <summary>
    /// 服务器应答: 命令号、是否可用、应答体(小端字节)
    /// </summary>
    public class ResponseData
    {
        public ResponseData(int command, bool usable, byte[] body)
        {
            Command = command;
            Usable = usable;
            Body = body;
        }

        public int Command { get; private set; }
        public bool Usable { get; private set; }
        public byte[] Body { get; private set; }
    }
}
