/*
 * Parses XML strings into DefineNewsMine and LatestMessages objects, and keeps an on/off switch
 * stored through DataConfig. Both parsers find elements by their position rather than by name, so
 * the XML's child order is a hard contract. The Open setter writes the stored value first and then
 * raises the static SwitchClicked event.
 */
namespace BRITEZA.RENRILIN.AddIns
{
    using BRITEZA.RENRILIN.Client.Common;
    using System;
    using System.Xml;

    public static class DefineNewsMineManage
    {
        public static event EventHandler SwitchClicked;

        public static DefineNewsMine LoadDefineNewsMineFromXml(string xml)
        {
            XmlDocument document = new XmlDocument();
            // With the resolver cleared, LoadXml does not fetch external DTDs or entities while
            // parsing.
            document.XmlResolver = null;
            document.LoadXml(xml);
            XmlElement documentElement = document.DocumentElement;
            // Fields are read from the children of the root's first child, by index 0 to 5.
            // Convert.ToInt32 throws FormatException if the click or reply text is not numeric.
            XmlNodeList childNodes = documentElement.ChildNodes[0].ChildNodes;
            return new DefineNewsMine { 
                TitleName = childNodes[0].InnerText,
                UserName = childNodes[1].InnerText,
                UserID = childNodes[2].InnerText,
                Ptime = childNodes[3].InnerText,
                ClickNum = Convert.ToInt32(childNodes[4].InnerText),
                Renum = Convert.ToInt32(childNodes[5].InnerText)
            };
        }

        public static LatestMessages LoadLatestMessagesFromXml(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(xml);
            XmlElement documentElement = document.DocumentElement;
            // The total comes from the root's first child and the topics from its third child. The
            // second child is skipped.
            XmlNode totalNode = documentElement.FirstChild;
            LatestMessages messages = new LatestMessages {
                Total = Convert.ToInt32(totalNode.InnerText)
            };
            XmlNodeList childNodes = documentElement.ChildNodes[2].ChildNodes;
            foreach (XmlNode topicNode in childNodes)
            {
                LatestMessage item = new LatestMessage {
                    ID = topicNode.ChildNodes[0].InnerText,
                    ForumID = topicNode.ChildNodes[1].InnerText,
                    ForumName = topicNode.ChildNodes[2].InnerText,
                    TitleName = topicNode.ChildNodes[3].InnerText
                };
                string timeText = topicNode.ChildNodes[4].InnerText;
                // PTime joins characters 0–1 and 3–4 and skips the separator at index 2, so
                // "09:35…" gives 935. Text shorter than 18 characters throws
                // ArgumentOutOfRangeException in the calls below.
                item.PTime = Convert.ToInt32(timeText.Substring(0, 2) + timeText.Substring(3, 2));
                item.PDate = Convert.ToInt32(timeText.Substring(10, 8));
                // Rebuilds "yyyy-MM-dd HH:mm" from the eight digits at 10–17, which also feed
                // PDate, and the first five characters.
                item.PDateTime = timeText.Substring(10, 4) + "-" + timeText.Substring(14, 2) + "-" + timeText.Substring(16, 2) + " " + timeText.Substring(0, 5);
                messages.Topics.Add(item);
            }
            return messages;
        }

        public static bool Open
        {
            get
            {
                // Any stored value other than exactly "off" reads as open.
                return (DataConfig.GetValue("DefineNewsMine") != "off");
            }
            set
            {
                if (value)
                {
                    DataConfig.SetValue("DefineNewsMine", "on");
                }
                else
                {
                    DataConfig.SetValue("DefineNewsMine", "off");
                }
                // Subscribers are notified with a null sender on every set, even when the value
                // did not change.
                if (SwitchClicked != null)
                {
                    SwitchClicked(null, EventArgs.Empty);
                }
            }
        }
    }
}
