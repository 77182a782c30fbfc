/*
 * Keeps named color, font and row-height schemes in ColorScheme.xml in the application's startup
 * folder, and lets callers list, read, add, delete and select them. Each operation that touches
 * the file gets its path from StyleFileName, which first creates and seeds the file with seven
 * schemes when it is missing. The operation then loads a fresh XmlDocument, edits it in memory
 * and, for changes, saves it back, so no parsed state is kept between calls. A scheme is a Scheme
 * element under the ColorScheme root with name and current attributes, and FindScheme finds one by
 * exact name. Selecting a scheme raises CurrentStyleChanged, and adding or deleting one raises
 * StyleListChanged, both with a null sender.
 */
using System;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 样式注册表类
    /// </summary>
    public sealed class StyleConfig
    {
        /// <summary>
        /// Gives the full path of ColorScheme.xml under Application.StartupPath. When the file is
        /// missing it creates and seeds it first, so each method below can call Load on this path
        /// without its own existence check. The check is repeated on every access.
        /// </summary>
        private static string StyleFileName
        {
            get
            {
                string styleFilePath = Path.Combine(Application.StartupPath, "ColorScheme.xml");
                if (!File.Exists(styleFilePath))
                {
                    // Creates an empty file and releases the handle at once, since the xml.Save
                    // below rewrites the same path and needs it closed.
                    using (FileStream fs = File.Create(styleFilePath)) //确保文件存在
                    {
                        fs.Close();
                    }
                    XmlDocument xml = new XmlDocument();
                    // With no resolver, loading and saving this document fetches no external DTDs
                    // or entities.
                    xml.XmlResolver = null;
                    // The document was just created and holds no nodes, so this lookup finds
                    // nothing and the seed branch runs whenever the file was missing.
                    XmlNode loXmlRoot = xml.SelectSingleNode("ColorScheme");
                    if (loXmlRoot == null)
                    {
                        // Seed text holds seven Scheme elements in this order. All have current
                        // set to false except the last, whose name equals DefaultStyleName and
                        // whose current is true. Each Style holds JColor entries given as A, R, G
                        // and B components, a JFont pair and a JOther row height. The schemes
                        // share the DefineColors list, the Bull, Bear and Double colors, the Arial
                        // fonts of size 12 and 10, and row height 20. They differ in the other
                        // colors, such as BackColor and UpColor.
                        string schemeXml = @"<?xml version='1.0' encoding='utf-8'?>
                                    <ColorScheme>
                                      <Scheme name='狩猎绿' current='false'>
                                        <Style>
                                          <JColor>
                                            <DefineColors>
                                              <Color A='255' R='255' G='255' B='0' />
                                              <Color A='255' R='238' G='130' B='238' />
                                              <Color A='255' R='50' G='205' B='50' />
                                              <Color A='255' R='0' G='0' B='255' />
                                              <Color A='255' R='255' G='165' B='0' />
                                              <Color A='255' R='0' G='128' B='128' />
                                              <Color A='255' R='64' G='224' B='208' />
                                            </DefineColors>
                                            <BackColor A='255' R='0' G='100' B='0' />
                                            <ForeColor A='255' R='128' G='0' B='128' />
                                            <ShadowColor A='255' R='32' G='178' B='170' />
                                            <TagColor A='255' R='224' G='224' B='224' />
                                            <UpColor A='255' R='255' G='128' B='0' />
                                            <DownColor A='255' R='0' G='255' B='0' />
                                            <KDownColor A='255' R='50' G='205' B='50' />
                                            <EqualColor A='255' R='192' G='192' B='255' />
                                            <VolumeColor A='255' R='0' G='206' B='209' />
                                            <VolumeUpColor A='255' R='255' G='128' B='0' />
                                            <VolumeDownColor A='255' R='0' G='255' B='255' />
                                            <VolumeFreezeColor A='255' R='192' G='64' B='0' />
                                            <OtherColor A='255' R='192' G='192' B='192' />
                                            <IndexColor A='255' R='255' G='255' B='255' />
                                            <FlagColor A='255' R='128' G='128' B='255' />
                                            <HotColor A='255' R='192' G='192' B='0' />
                                            <TitleColor A='255' R='255' G='255' B='0' />
                                            <BullOpenColor A='255' R='161' G='66' B='255' />
                                            <BearOpenColor A='255' R='0' G='191' B='0' />
                                            <BullChangeColor A='255' R='47' G='47' B='255' />
                                            <BearChangeColor A='255' R='246' G='207' B='18' />
                                            <BullCloseColor A='255' R='165' G='255' B='165' />
                                            <BearCloseColor A='255' R='255' G='167' B='255' />
                                            <DoubleOpenColor A='255' R='142' G='232' B='232' />
                                            <DoubleCloseColor A='255' R='255' G='85' B='85' />
                                          </JColor>
                                          <JFont>
                                            <DefaultFont Name='Arial' Size='12' Style='Regular' />
                                            <DefaultNumberFont Name='Arial' Size='10' Style='Regular' />
                                          </JFont>
                                          <JOther>
                                            <RowHeight Value='20' />
                                          </JOther>
                                        </Style>
                                      </Scheme>
                                      <Scheme name='浪漫' current='false'>
                                        <Style>
                                          <JColor>
                                            <DefineColors>
                                              <Color A='255' R='255' G='255' B='0' />
                                              <Color A='255' R='238' G='130' B='238' />
                                              <Color A='255' R='50' G='205' B='50' />
                                              <Color A='255' R='0' G='0' B='255' />
                                              <Color A='255' R='255' G='165' B='0' />
                                              <Color A='255' R='0' G='128' B='128' />
                                              <Color A='255' R='64' G='224' B='208' />
                                            </DefineColors>
                                            <BackColor A='255' R='255' G='192' B='192' />
                                            <ForeColor A='255' R='199' G='21' B='133' />
                                            <ShadowColor A='255' R='192' G='192' B='192' />
                                            <TagColor A='255' R='70' G='130' B='180' />
                                            <UpColor A='255' R='255' G='59' B='60' />
                                            <DownColor A='255' R='128' G='0' B='128' />
                                            <KDownColor A='255' R='128' G='0' B='128' />
                                            <EqualColor A='255' R='70' G='130' B='180' />
                                            <VolumeColor A='255' R='255' G='20' B='147' />
                                            <VolumeUpColor A='255' R='192' G='64' B='0' />
                                            <VolumeDownColor A='255' R='70' G='130' B='180' />
                                            <VolumeFreezeColor A='255' R='0' G='0' B='128' />
                                            <OtherColor A='255' R='192' G='192' B='192' />
                                            <IndexColor A='255' R='0' G='0' B='255' />
                                            <FlagColor A='255' R='0' G='128' B='128' />
                                            <HotColor A='255' R='224' G='224' B='224' />
                                            <TitleColor A='255' R='192' G='0' B='0' />
                                            <BullOpenColor A='255' R='161' G='66' B='255' />
                                            <BearOpenColor A='255' R='0' G='191' B='0' />
                                            <BullChangeColor A='255' R='47' G='47' B='255' />
                                            <BearChangeColor A='255' R='246' G='207' B='18' />
                                            <BullCloseColor A='255' R='165' G='255' B='165' />
                                            <BearCloseColor A='255' R='255' G='167' B='255' />
                                            <DoubleOpenColor A='255' R='142' G='232' B='232' />
                                            <DoubleCloseColor A='255' R='255' G='85' B='85' />
                                          </JColor>
                                          <JFont>
                                            <DefaultFont Name='Arial' Size='12' Style='Regular' />
                                            <DefaultNumberFont Name='Arial' Size='10' Style='Regular' />
                                          </JFont>
                                          <JOther>
                                            <RowHeight Value='20' />
                                          </JOther>
                                        </Style>
                                      </Scheme>
                                      <Scheme name='紫色绚丽' current='false'>
                                        <Style>
                                          <JColor>
                                            <DefineColors>
                                              <Color A='255' R='255' G='255' B='0' />
                                              <Color A='255' R='238' G='130' B='238' />
                                              <Color A='255' R='50' G='205' B='50' />
                                              <Color A='255' R='0' G='0' B='255' />
                                              <Color A='255' R='255' G='165' B='0' />
                                              <Color A='255' R='0' G='128' B='128' />
                                              <Color A='255' R='64' G='224' B='208' />
                                            </DefineColors>
                                            <BackColor A='255' R='64' G='0' B='64' />
                                            <ForeColor A='255' R='186' G='85' B='211' />
                                            <ShadowColor A='255' R='106' G='90' B='205' />
                                            <TagColor A='255' R='224' G='224' B='224' />
                                            <UpColor A='255' R='255' G='20' B='147' />
                                            <DownColor A='255' R='0' G='255' B='255' />
                                            <KDownColor A='255' R='0' G='192' B='192' />
                                            <EqualColor A='255' R='224' G='224' B='224' />
                                            <VolumeColor A='255' R='255' G='128' B='0' />
                                            <VolumeUpColor A='255' R='255' G='0' B='0' />
                                            <VolumeDownColor A='255' R='0' G='255' B='255' />
                                            <VolumeFreezeColor A='255' R='192' G='192' B='192' />
                                            <OtherColor A='255' R='192' G='192' B='192' />
                                            <IndexColor A='255' R='192' G='192' B='0' />
                                            <FlagColor A='255' R='135' G='206' B='235' />
                                            <HotColor A='255' R='153' G='50' B='204' />
                                            <TitleColor A='255' R='255' G='255' B='0' />
                                            <BullOpenColor A='255' R='161' G='66' B='255' />
                                            <BearOpenColor A='255' R='0' G='191' B='0' />
                                            <BullChangeColor A='255' R='47' G='47' B='255' />
                                            <BearChangeColor A='255' R='246' G='207' B='18' />
                                            <BullCloseColor A='255' R='165' G='255' B='165' />
                                            <BearCloseColor A='255' R='255' G='167' B='255' />
                                            <DoubleOpenColor A='255' R='142' G='232' B='232' />
                                            <DoubleCloseColor A='255' R='255' G='85' B='85' />
                                          </JColor>
                                          <JFont>
                                            <DefaultFont Name='Arial' Size='12' Style='Regular' />
                                            <DefaultNumberFont Name='Arial' Size='10' Style='Regular' />
                                          </JFont>
                                          <JOther>
                                            <RowHeight Value='20' />
                                          </JOther>
                                        </Style>
                                      </Scheme>  
                                      <Scheme name='乳白' current='false'>
                                        <Style>
                                          <JColor>
                                            <DefineColors>
                                              <Color A='255' R='255' G='255' B='0' />
                                              <Color A='255' R='238' G='130' B='238' />
                                              <Color A='255' R='50' G='205' B='50' />
                                              <Color A='255' R='0' G='0' B='255' />
                                              <Color A='255' R='255' G='165' B='0' />
                                              <Color A='255' R='0' G='128' B='128' />
                                              <Color A='255' R='64' G='224' B='208' />
                                            </DefineColors>
                                            <BackColor A='255' R='255' G='255' B='255' />
                                            <ForeColor A='255' R='128' G='128' B='128' />
                                            <ShadowColor A='255' R='192' G='192' B='192' />
                                            <TagColor A='255' R='0' G='0' B='0' />
                                            <UpColor A='255' R='255' G='59' B='60' />
                                            <DownColor A='255' R='0' G='100' B='0' />
                                            <KDownColor A='255' R='0' G='128' B='0' />
                                            <EqualColor A='255' R='0' G='0' B='0' />
                                            <VolumeColor A='255' R='255' G='128' B='0' />
                                            <VolumeUpColor A='255' R='192' G='0' B='0' />
                                            <VolumeDownColor A='255' R='0' G='128' B='0' />
                                            <VolumeFreezeColor A='255' R='192' G='192' B='192' />
                                            <OtherColor A='255' R='192' G='192' B='192' />
                                            <IndexColor A='255' R='128' G='128' B='128' />
                                            <FlagColor A='255' R='128' G='128' B='255' />
                                            <HotColor A='255' R='255' G='105' B='180' />
                                            <TitleColor A='255' R='65' G='105' B='225' />
                                            <BullOpenColor A='255' R='161' G='66' B='255' />
                                            <BearOpenColor A='255' R='0' G='191' B='0' />
                                            <BullChangeColor A='255' R='47' G='47' B='255' />
                                            <BearChangeColor A='255' R='246' G='207' B='18' />
                                            <BullCloseColor A='255' R='165' G='255' B='165' />
                                            <BearCloseColor A='255' R='255' G='167' B='255' />
                                            <DoubleOpenColor A='255' R='142' G='232' B='232' />
                                            <DoubleCloseColor A='255' R='255' G='85' B='85' />
                                          </JColor>
                                          <JFont>
                                            <DefaultFont Name='Arial' Size='12' Style='Regular' />
                                            <DefaultNumberFont Name='Arial' Size='10' Style='Regular' />
                                          </JFont>
                                          <JOther>
                                            <RowHeight Value='20' />
                                          </JOther>
                                        </Style>
                                      </Scheme>
                                      <Scheme name='蓝色' current='false'>
                                        <Style>
                                          <JColor>
                                            <DefineColors>
                                              <Color A='255' R='255' G='255' B='0' />
                                              <Color A='255' R='238' G='130' B='238' />
                                              <Color A='255' R='50' G='205' B='50' />
                                              <Color A='255' R='0' G='0' B='255' />
                                              <Color A='255' R='255' G='165' B='0' />
                                              <Color A='255' R='0' G='128' B='128' />
                                              <Color A='255' R='64' G='224' B='208' />
                                            </DefineColors>
                                            <BackColor A='255' R='25' G='25' B='112' />
                                            <ForeColor A='255' R='95' G='158' B='160' />
                                            <ShadowColor A='255' R='0' G='0' B='192' />
                                            <TagColor A='255' R='220' G='220' B='220' />
                                            <UpColor A='255' R='255' G='0' B='0' />
                                            <DownColor A='255' R='0' G='255' B='0' />
                                            <KDownColor A='255' R='50' G='205' B='50' />
                                            <EqualColor A='255' R='224' G='224' B='224' />
                                            <VolumeColor A='255' R='192' G='192' B='0' />
                                            <VolumeUpColor A='255' R='255' G='0' B='0' />
                                            <VolumeDownColor A='255' R='0' G='255' B='0' />
                                            <VolumeFreezeColor A='255' R='211' G='211' B='211' />
                                            <OtherColor A='255' R='192' G='192' B='192' />
                                            <IndexColor A='255' R='192' G='192' B='192' />
                                            <FlagColor A='255' R='255' G='128' B='0' />
                                            <HotColor A='255' R='192' G='0' B='192' />
                                            <TitleColor A='255' R='255' G='255' B='0' />
                                            <BullOpenColor A='255' R='161' G='66' B='255' />
                                            <BearOpenColor A='255' R='0' G='191' B='0' />
                                            <BullChangeColor A='255' R='47' G='47' B='255' />
                                            <BearChangeColor A='255' R='246' G='207' B='18' />
                                            <BullCloseColor A='255' R='165' G='255' B='165' />
                                            <BearCloseColor A='255' R='255' G='167' B='255' />
                                            <DoubleOpenColor A='255' R='142' G='232' B='232' />
                                            <DoubleCloseColor A='255' R='255' G='85' B='85' />
                                          </JColor>
                                          <JFont>
                                            <DefaultFont Name='Arial' Size='12' Style='Regular' />
                                            <DefaultNumberFont Name='Arial' Size='10' Style='Regular' />
                                          </JFont>
                                          <JOther>
                                            <RowHeight Value='20' />
                                          </JOther>
                                        </Style>
                                      </Scheme>
                                      <Scheme name='大趋势' current='false'>
                                        <Style>
                                          <JColor>
                                            <DefineColors>
                                              <Color A='255' R='255' G='255' B='0' />
                                              <Color A='255' R='238' G='130' B='238' />
                                              <Color A='255' R='50' G='205' B='50' />
                                              <Color A='255' R='0' G='0' B='255' />
                                              <Color A='255' R='255' G='165' B='0' />
                                              <Color A='255' R='0' G='128' B='128' />
                                              <Color A='255' R='64' G='224' B='208' />
                                            </DefineColors>
                                            <BackColor A='255' R='0' G='0' B='0' />
                                            <ForeColor A='255' R='125' G='12' B='12' />
                                            <ShadowColor A='255' R='86' G='84' B='84' />
                                            <TagColor A='255' R='255' G='255' B='255' />
                                            <UpColor A='255' R='255' G='59' B='60' />
                                            <DownColor A='255' R='50' G='205' B='50' />
                                            <KDownColor A='255' R='20' G='248' B='248' />
                                            <EqualColor A='255' R='192' G='192' B='192' />
                                            <VolumeColor A='255' R='255' G='255' B='0' />
                                            <VolumeUpColor A='255' R='240' G='248' B='136' />
                                            <VolumeDownColor A='255' R='84' G='252' B='252' />
                                            <VolumeFreezeColor A='255' R='255' G='255' B='255' />
                                            <OtherColor A='255' R='192' G='192' B='192' />
                                            <IndexColor A='255' R='192' G='192' B='192' />
                                            <FlagColor A='255' R='50' G='205' B='50' />
                                            <HotColor A='255' R='33' G='20' B='132' />
                                            <TitleColor A='255' R='255' G='255' B='0' />
                                            <BullOpenColor A='255' R='161' G='66' B='255' />
                                            <BearOpenColor A='255' R='0' G='191' B='0' />
                                            <BullChangeColor A='255' R='47' G='47' B='255' />
                                            <BearChangeColor A='255' R='246' G='207' B='18' />
                                            <BullCloseColor A='255' R='165' G='255' B='165' />
                                            <BearCloseColor A='255' R='255' G='167' B='255' />
                                            <DoubleOpenColor A='255' R='142' G='232' B='232' />
                                            <DoubleCloseColor A='255' R='255' G='85' B='85' />
                                          </JColor>
                                          <JFont>
                                            <DefaultFont Name='Arial' Size='12' Style='Regular' />
                                            <DefaultNumberFont Name='Arial' Size='10' Style='Regular' />
                                          </JFont>
                                          <JOther>
                                            <RowHeight Value='20' />
                                          </JOther>
                                        </Style>
                                      </Scheme>
                                      <Scheme name='定制' current='true'>
                                        <Style>
                                          <JColor>
                                            <DefineColors>
                                              <Color A='255' R='255' G='255' B='0' />
                                              <Color A='255' R='238' G='130' B='238' />
                                              <Color A='255' R='50' G='205' B='50' />
                                              <Color A='255' R='0' G='0' B='255' />
                                              <Color A='255' R='255' G='165' B='0' />
                                              <Color A='255' R='0' G='128' B='128' />
                                              <Color A='255' R='64' G='224' B='208' />
                                            </DefineColors>
                                            <BackColor A='255' R='0' G='0' B='0' />
                                            <ForeColor A='255' R='165' G='42' B='42' />
                                            <ShadowColor A='255' R='128' G='0' B='0' />
                                            <TagColor A='255' R='224' G='224' B='224' />
                                            <UpColor A='255' R='255' G='0' B='0' />
                                            <DownColor A='255' R='0' G='255' B='0' />
                                            <KDownColor A='255' R='0' G='255' B='255' />
                                            <EqualColor A='255' R='192' G='192' B='192' />
                                            <VolumeColor A='255' R='192' G='192' B='0' />
                                            <VolumeUpColor A='255' R='255' G='0' B='0' />
                                            <VolumeDownColor A='255' R='0' G='192' B='0' />
                                            <VolumeFreezeColor A='255' R='192' G='192' B='192' />
                                            <OtherColor A='255' R='192' G='192' B='192' />
                                            <IndexColor A='255' R='255' G='255' B='0' />
                                            <FlagColor A='255' R='0' G='128' B='128' />
                                            <HotColor A='255' R='0' G='0' B='139' />
                                            <TitleColor A='255' R='255' G='255' B='0' />
                                            <BullOpenColor A='255' R='161' G='66' B='255' />
                                            <BearOpenColor A='255' R='0' G='191' B='0' />
                                            <BullChangeColor A='255' R='47' G='47' B='255' />
                                            <BearChangeColor A='255' R='246' G='207' B='18' />
                                            <BullCloseColor A='255' R='165' G='255' B='165' />
                                            <BearCloseColor A='255' R='255' G='167' B='255' />
                                            <DoubleOpenColor A='255' R='142' G='232' B='232' />
                                            <DoubleCloseColor A='255' R='255' G='85' B='85' />
                                          </JColor>
                                          <JFont>
                                            <DefaultFont Name='Arial' Size='12' Style='Regular' />
                                            <DefaultNumberFont Name='Arial' Size='10' Style='Regular' />
                                          </JFont>
                                          <JOther>
                                            <RowHeight Value='20' />
                                          </JOther>
                                        </Style>
                                      </Scheme>
                                    </ColorScheme>";
                        schemeXml = String.Format(schemeXml, DefaultStyleName, new Style().SaveToXML());
                        // Parses the seed text into the empty document; malformed text would throw
                        // here, before anything is written.
                        xml.LoadXml(schemeXml);
                        // Overwrites the empty file created above with the seeded schemes, so
                        // later Load calls find a ColorScheme root.
                        xml.Save(styleFilePath);
                    }
                }
                // The path is returned the same way whether the file existed or was just seeded.
                // An existing file is not inspected here, so a malformed or empty one fails later
                // in the caller's Load.
                return styleFilePath;
            }
        }

        /// <summary>
        /// Scans only the direct children of the root and returns the first Scheme element whose
        /// name equals styleName with an ordinal, case-sensitive comparison. It returns null when
        /// nothing matches. With duplicate names the earliest in document order wins, and
        /// SetStyleAsCurrent, GetStyle and DeleteColorScheme all rely on that.
        /// </summary>
        private static XmlNode FindScheme(XmlDocument schemeXmlDoc, string styleName)
        {
            XmlElement rootEl = schemeXmlDoc.DocumentElement;
            // A document with no root or with a root other than ColorScheme yields null instead of
            // an exception.
            if (rootEl == null || rootEl.Name != "ColorScheme")
                return null;
            // A null name is compared as the empty string, so it can match only a scheme whose
            // name attribute is empty.
            string target = styleName ?? string.Empty;
            foreach (XmlNode xmlNode in rootEl.ChildNodes)
            {
                // Skips comments and other non-Scheme children; the null check also covers nodes
                // that have no attribute collection.
                if (xmlNode.Name == "Scheme" && xmlNode.Attributes != null)
                {
                    // A Scheme without a name attribute gives null here and is passed over, not
                    // treated as a match.
                    XmlAttribute nameAttr = xmlNode.Attributes["name"];
                    if (nameAttr != null && nameAttr.Value == target)
                        return xmlNode;
                }
            }
            // Reached when the root is valid but no Scheme carries the requested name.
            return null;
        }

        /// <summary>
        /// 获取所有的样式名称
        /// </summary>
        /// <returns>样式名称列表</returns>
        public static List<string> GetAllStyles()
        {
            // Collects scheme names in document order; for the seeded file that gives seven names
            // ending with DefaultStyleName. Unlike FindScheme it does not filter children by name
            // or node type.
            List<string> styles = new List<string>();
            XmlDocument schemeXmlDoc = new XmlDocument();
            schemeXmlDoc.XmlResolver = null;
            // Going through StyleFileName means a missing file is created and seeded before it is
            // read.
            schemeXmlDoc.Load(StyleFileName);
            XmlNode rootXmlNode = schemeXmlDoc.DocumentElement;
            XmlNodeList xnlList = rootXmlNode.ChildNodes;
            foreach (XmlNode xmlNode in xnlList)
            {
                // Every root child must be an element with a name attribute; a comment node or a
                // Scheme without name makes this indexer return null and the Value access throw.
                styles.Add(xmlNode.Attributes["name"].Value);
            }
            return styles;
        }

        /// <summary>
        /// 获取样式字符串
        /// </summary>
        /// <param name="styleName">指定的样式名称</param>
        /// <returns></returns>
        public static string GetStyle(string styleName)
        {
            // Returns the markup inside the named Scheme, which is its Style element as text. It
            // returns null when FindScheme finds no match, including a null name when no scheme
            // has an empty name.
            XmlDocument schemeXmlDoc = new XmlDocument();
            schemeXmlDoc.XmlResolver = null;
            schemeXmlDoc.Load(StyleFileName);
            XmlNode styleXmlNode = FindScheme(schemeXmlDoc, styleName);
            if (styleXmlNode != null)
            {
                // InnerXml excludes the Scheme tag and its name and current attributes, leaving
                // only the style content.
                return styleXmlNode.InnerXml;
            }
            return null;
        }

        /// <summary>
        /// Returns the name of the first root child whose current attribute is exactly "true", or
        /// null when the root has no children or none is marked. Values such as "True" do not
        /// count. For the seeded file this is DefaultStyleName.
        /// </summary>
        public static string GetCurrentStyleName()
        {
            XmlDocument schemeXmlDoc = new XmlDocument();
            schemeXmlDoc.XmlResolver = null;
            schemeXmlDoc.Load(StyleFileName);
            XmlNode rootXmlNode = schemeXmlDoc.DocumentElement;
            // An empty root skips the loop and falls through to the null result.
            if (rootXmlNode.HasChildNodes)
            {
                foreach (XmlNode xmlNode in rootXmlNode.ChildNodes)
                {
                    // Each child checked must have both current and name attributes, or the
                    // indexer returns null and the access throws.
                    if (xmlNode.Attributes["current"].Value == "true")
                        return xmlNode.Attributes["name"].Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Makes styleName the only current scheme: it clears current on every root child, sets it
        /// on the FindScheme match, saves the file, then raises CurrentStyleChanged. If no scheme
        /// matches, all schemes end up with current false. The file is still saved and the event
        /// still fires, and afterwards GetCurrentStyleName returns null.
        /// </summary>
        public static void SetStyleAsCurrent(string styleName)
        {
            // Nothing is written or raised when the name is already current. This comparison reads
            // the file once, and a change reads it a second time below. For example, a null
            // styleName with no scheme marked current compares equal and does nothing.
            if (styleName != GetCurrentStyleName())
            {
                XmlDocument schemeXmlDoc = new XmlDocument();
                schemeXmlDoc.XmlResolver = null;
                schemeXmlDoc.Load(StyleFileName);
                XmlNode rootXmlNode = schemeXmlDoc.DocumentElement;
                if (rootXmlNode.HasChildNodes)
                {
                    foreach (XmlNode xmlNode in rootXmlNode.ChildNodes)
                    {
                        // Clearing all flags first keeps at most one scheme current after the
                        // match is set. Every child needs a current attribute, since a missing one
                        // makes the indexer return null and this assignment throw.
                        xmlNode.Attributes["current"].Value = "false";
                    }
                }
                // Duplicate names resolve to the earliest, so only that one becomes current.
                XmlNode styleXmlNode = FindScheme(schemeXmlDoc, styleName);
                if (styleXmlNode != null)
                {
                    styleXmlNode.Attributes["current"].Value = "true";
                }
                // Saved before the event is raised, so handlers that reread the file see the new
                // selection.
                schemeXmlDoc.Save(StyleFileName);
                if (CurrentStyleChanged != null)
                {
                    // The sender is null because these members are static and have no instance to
                    // pass.
                    CurrentStyleChanged(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Raised by SetStyleAsCurrent only after the file is saved with a changed selection.
        /// </summary>
        public static event EventHandler CurrentStyleChanged;

        /// <summary>
        /// Appends a Scheme named name with current set to false and jStyle's XML as its content,
        /// saves, then raises StyleListChanged. A null name does nothing. Existing names are not
        /// checked, so adding a name twice leaves two entries, and FindScheme returns the earlier
        /// one.
        /// </summary>
        public static void AddColorScheme(string name, Style jStyle)
        {
            if (name != null)
            {
                XmlDocument schemeXmlDoc = new XmlDocument();
                schemeXmlDoc.XmlResolver = null;
                schemeXmlDoc.Load(StyleFileName);
                XmlElement rootEl = schemeXmlDoc.DocumentElement;
                XmlElement newSchemeEl = schemeXmlDoc.CreateElement("Scheme");
                newSchemeEl.SetAttribute("name", name);
                newSchemeEl.SetAttribute("current", "false");
                // Assigning InnerXml parses the text as markup, so SaveToXML must return a
                // well-formed fragment or this throws before the file is saved.
                newSchemeEl.InnerXml = jStyle.SaveToXML();
                // Added as the last child, so the new name appears at the end of GetAllStyles.
                rootEl.AppendChild(newSchemeEl);
                // The save rewrites the whole file from the reloaded document, so changes made
                // elsewhere between this Load and Save would be replaced.
                schemeXmlDoc.Save(StyleFileName);
                if (StyleListChanged != null)
                {
                    StyleListChanged(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Removes the first scheme named name, saves, then raises StyleListChanged. A null name
        /// does nothing. Deleting the current scheme leaves none marked current, so
        /// GetCurrentStyleName then returns null.
        /// </summary>
        public static void DeleteColorScheme(string name)
        {
            if (name != null)
            {
                XmlDocument schemeXmlDoc = new XmlDocument();
                schemeXmlDoc.XmlResolver = null;
                schemeXmlDoc.Load(StyleFileName);
                XmlElement rootEl = schemeXmlDoc.DocumentElement;
                // Returns null when no scheme has this name; RemoveChild then throws, and nothing
                // is saved or raised.
                XmlNode delNode = FindScheme(schemeXmlDoc, name);
                rootEl.RemoveChild(delNode);
                // Saved before the event is raised, so handlers that reread the list see the
                // removal.
                schemeXmlDoc.Save(StyleFileName);
                if (StyleListChanged != null)
                {
                    StyleListChanged(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Raised by AddColorScheme and DeleteColorScheme after their save, with a null sender and
        /// EventArgs.Empty.
        /// </summary>
        public static event EventHandler StyleListChanged;

        /// <summary>
        /// Equals the name of the one seeded scheme whose current attribute is true.
        /// </summary>
        public const string DefaultStyleName = "定制";
    }
}
