/*
 * Holds static lookup tables shared across the program. String constants, string lists, per-room
 * site and pause records and sound-effect asset paths are filled from one XML element. Direction
 * opposites, per-room audio fade-in times, a per-frame spectral table and per-room blackout values
 * are fixed in code. LoadAssets first rewrites the two placeholder tokens in every attribute
 * value, then fills each XML-backed dictionary from its own section. The getters index
 * dictionaries directly, so they throw KeyNotFoundException before LoadAssets runs or for ids the
 * XML did not supply. The loaders use Add, so loading the same ids twice throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Xml.Linq;

namespace Lips
{
    public class LipsData
    {
        /// <summary>
        /// Keyed by each constant element's id attribute, with its value attribute as the value;
        /// filled only by LoadConstants.
        /// </summary>
        private static Dictionary<String, String> constants = new Dictionary<String, String>();
        /// <summary>
        /// Keyed by each list element's id attribute; each value keeps the element values in
        /// document order.
        /// </summary>
        private static Dictionary<String, List<String>> lists = new Dictionary<string,
                                                              List<String>>();

        /// <summary>
        /// This and the following properties read straight from constants or lists, so each throws
        /// KeyNotFoundException until LoadAssets has stored an entry with that id.
        /// </summary>
        public static String IntroLoop
        { get { return constants["IntroLoop"]; } }

        public static String Intro
        { get { return constants["Intro"]; } }

        public static String IntroMusic
        { get { return constants["IntroMusic"]; } }

        public static String InfoCloseImage
        { get { return constants["InfoCloseImage"]; } }

        public static String ESRBImage
        { get { return constants["ESRBImage"]; } }

        /// <summary>
        /// Returns the stored list itself, so a caller that modifies it changes what every later
        /// caller sees.
        /// </summary>
        public static List<String> MicFrames
        { get { return lists["MicFrames"]; } }

        public static List<String> SparkleFrames
        { get { return lists["SparkleFrames"]; } }

        public static List<String> SheenFrames
        { get { return lists["SheenFrames"]; } }

        public static List<String> BigSheenFrames
        { get { return lists["BigSheenFrames"]; } }

        /// <summary>
        /// Literal text replaced inside attribute values; for example "$baseurl$img/a.png" with
        /// baseUrl "assets/" becomes "assets/img/a.png".
        /// </summary>
        private static String BASE_URL_TOKEN = "$baseurl$";
        private static String LANG_ID_TOKEN = "$langId$";

        /// <summary>
        /// A null element does nothing and leaves every XML-backed table empty.
        /// </summary>
        public static void LoadAssets(XElement element, string baseUrl, string langId)
        {
            if (element != null)
            {
                // Replacement must come before the loaders, because they copy attribute values out
                // as strings and later edits to the XML would not reach those copies.
                ReplaceToken(element, BASE_URL_TOKEN, baseUrl);
                ReplaceToken(element, LANG_ID_TOKEN, langId);

                LoadConstants(element);
                LoadLists(element);
                LoadSiteData(element);
                LoadPauseData(element);
                LoadAudioData(element);
            }
        }

        /// <summary>
        /// Rewrites only attribute values, not element text. Descendants() yields every nested
        /// element rather than only direct children, and each recursive call walks its own
        /// descendants again. A nested element is therefore visited once for itself and once per
        /// ancestor, but after the first pass the token is gone and later passes change nothing.
        /// </summary>
        private static void ReplaceToken(XElement element, String token, String newString)
        {
            if (element != null)
            {
                foreach (XAttribute attr in element.Attributes())
                {
                    attr.Value = attr.Value.Replace(token, newString);
                }

                foreach (XElement child in element.Descendants())
                {
                    ReplaceToken(child, token, newString);
                }
            }
        }

        /// <summary>
        /// Takes every constant under any constants element; a missing id or value attribute throws
        /// NullReferenceException, and a repeated id throws ArgumentException.
        /// </summary>
        private static void LoadConstants(XElement element)
        {
            IEnumerable<XElement> items = from c in element.Descendants("constants") select c;
            foreach (XElement c in items)
            {
                IEnumerable<XElement> items2 = from i in c.Descendants("constant") select i;
                foreach (XElement i in items2)
                {
                    constants.Add(i.Attribute("id").Value, i.Attribute("value").Value);
                }
            }
        }
        /// <summary>
        /// Each list element becomes one entry whose values come from every element descendant at
        /// any depth; a list with no element children stores an empty list.
        /// </summary>
        private static void LoadLists(XElement element)
        {
            IEnumerable<XElement> items = from c in element.Descendants("list") select c;
            foreach (XElement l in items)
            {
                List<String> values = new List<String>();
                IEnumerable<XElement> items2 = from e in l.Descendants("element") select e;
                foreach (XElement e in items2)
                {
                    values.Add(e.Attribute("value").Value);
                }

                lists.Add(l.Attribute("id").Value, values);
            }
        }

        /// <summary>
        /// Filled by LoadSiteData. RoomInfo is a struct, so GetRoomInfo returns a copy, and
        /// changing it does not alter the stored record.
        /// </summary>
        private static Dictionary<RoomId, RoomInfo> data = new Dictionary<RoomId, RoomInfo>();
        public static RoomInfo GetRoomInfo(RoomId id)
        {
            return data[id];
        }

        /// <summary>
        /// Filled by LoadPauseData. PauseInfo is a struct, so callers receive copies.
        /// </summary>
        private static Dictionary<RoomId, PauseInfo> pauseInfoData = new Dictionary<RoomId, PauseInfo>();
        public static PauseInfo GetPauseInfo(RoomId id)
        {
            return pauseInfoData[id];
        }
        /// <summary>
        /// Reads every room under any sitedata element and requires all eleven attributes, or else
        /// NullReferenceException is thrown. Enum.IsDefined is case-sensitive, so only ids spelled
        /// exactly like a RoomId name are kept, others are skipped silently, and the ignoreCase
        /// flag on Parse never changes the result.
        /// </summary>
        private static void LoadSiteData(XElement element)
        {
            IEnumerable<XElement> items = from c in element.Descendants("sitedata") select c;
            foreach (XElement c in items)
            {
                IEnumerable<XElement> items2 = from r in c.Descendants("room") select r;
                foreach (XElement r in items2)
                {
                    String id = r.Attribute("id").Value;
                    if (Enum.IsDefined(typeof(RoomId), id))
                    {
                        RoomInfo info = new RoomInfo();
                        info.main = r.Attribute("main").Value;
                        info.vox = r.Attribute("vox").Value;
                        info.rolloverImage = r.Attribute("rolloverImage").Value;

                        info.in_down = r.Attribute("in_down").Value;
                        info.in_left = r.Attribute("in_left").Value;
                        info.in_right = r.Attribute("in_right").Value;
                        info.in_up = r.Attribute("in_up").Value;

                        info.out_down = r.Attribute("out_down").Value;
                        info.out_left = r.Attribute("out_left").Value;
                        info.out_right = r.Attribute("out_right").Value;
                        info.out_up = r.Attribute("out_up").Value;

                        RoomId roomId = (RoomId)Enum.Parse(typeof(RoomId), id, true);
                        data.Add(roomId, info);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as LoadSiteData, for room elements under pausedata, and requires all six
        /// attributes.
        /// </summary>
        private static void LoadPauseData(XElement element)
        {
            IEnumerable<XElement> items = from c in element.Descendants("pausedata") select c;
            foreach (XElement c in items)
            {
                IEnumerable<XElement> items2 = from r in c.Descendants("room") select r;
                foreach (XElement r in items2)
                {
                    String id = r.Attribute("id").Value;
                    if (Enum.IsDefined(typeof(RoomId), id))
                    {
                        PauseInfo info = new PauseInfo();
                        info.image_bg = r.Attribute("image_bg").Value;
                        info.image_button = r.Attribute("image_button").Value;
                        info.txt_title = r.Attribute("txt_title").Value;
                        info.txt_body = r.Attribute("txt_body").Value;
                        info.image_scrub = r.Attribute("image_scrub").Value;
                        info.image_scrubBg = r.Attribute("image_scrubBg").Value;

                        RoomId roomId = (RoomId)Enum.Parse(typeof(RoomId), id, true);
                        pauseInfoData.Add(roomId, info);
                    }
                }
            }
        }

        /// <summary>
        /// Names must match the audio id attributes exactly, including case.
        /// </summary>
        public enum SfxId
        {
            arrow_over,
            arrow_click,
            arrow_loaded,

            gameInfo_show,
            gameInfo_hide,
        }
        /// <summary>
        /// Public and writable; after loading it holds entries only for SfxId names present in the
        /// XML.
        /// </summary>
        public static Dictionary<SfxId, String> SfxAssets = new Dictionary<SfxId, string>();
        /// <summary>
        /// Reads every audio element under any audiodata element; a matching id with no value
        /// attribute throws NullReferenceException.
        /// </summary>
        private static void LoadAudioData(XElement element)
        {
            IEnumerable<XElement> items = from c in element.Descendants("audiodata") select c;
            foreach (XElement c in items)
            {
                IEnumerable<XElement> items2 = from r in c.Descendants("audio") select r;
                foreach (XElement r in items2)
                {
                    String id = r.Attribute("id").Value;
                    if (Enum.IsDefined(typeof(SfxId), id))
                    {
                        SfxId sfxId = (SfxId)Enum.Parse(typeof(SfxId), id, true);
                        SfxAssets.Add(sfxId, r.Attribute("value").Value);
                    }
                }
            }
        }

        /// <summary>
        /// NUM_ROOMS has value 5, the count of members before it. It is not a key in fadeInTimes or
        /// Blackout, so lookups with it throw.
        /// </summary>
        public enum RoomId
        {
            bust, mercy, bloom, umbrella, ruby, NUM_ROOMS
        }
        /// <summary>
        /// Each field holds the attribute of the same name, after token replacement.
        /// </summary>
        public struct RoomInfo
        {
            public String main;
            public String in_down;
            public String in_left;
            public String in_right;
            public String in_up;

            public String out_down;
            public String out_left;
            public String out_right;
            public String out_up;

            public String vox;
            public String rolloverImage;
        }
        /// <summary>
        /// Each field holds the attribute of the same name from a pausedata room, after token
        /// replacement.
        /// </summary>
        public struct PauseInfo
        {
            public String image_bg;
            public String image_button;
            public String image_scrub;
            public String image_scrubBg;
            public String txt_title;
            public String txt_body;
        }

        /// <summary>
        /// CENTER has no entry in oppositeDirection or in any fade-time table, so lookups with it
        /// throw KeyNotFoundException.
        /// </summary>
        public enum DirectionId
        {
            down, left, right, up, CENTER
        }
        /// <summary>
        /// Pairs the four edge directions symmetrically, so applying GetOppositeDirection twice
        /// returns the starting direction.
        /// </summary>
        private static Dictionary<LipsData.DirectionId, LipsData.DirectionId> oppositeDirection =
            new Dictionary<LipsData.DirectionId, LipsData.DirectionId>
            {
                { LipsData.DirectionId.left, LipsData.DirectionId.right },
                { LipsData.DirectionId.right, LipsData.DirectionId.left },
                { LipsData.DirectionId.up, LipsData.DirectionId.down },
                { LipsData.DirectionId.down, LipsData.DirectionId.up }
            };
        public static DirectionId GetOppositeDirection(DirectionId id)
        {
            return oppositeDirection[id];
        }

        /// <summary>
        /// This table and the four after it each give 0.3 for all four edge directions.
        /// </summary>
        private static Dictionary<DirectionId, double> purpleRoom = new Dictionary<DirectionId, double>
        {
            {DirectionId.down, 0.3},
            {DirectionId.up, 0.3},
            {DirectionId.left, 0.3},
            {DirectionId.right, 0.3},
        };
        private static Dictionary<DirectionId, double> blueRoom = new Dictionary<DirectionId, double>
        {
            {DirectionId.down, 0.3},
            {DirectionId.up, 0.3},
            {DirectionId.left, 0.3},
            {DirectionId.right, 0.3},
        };
        private static Dictionary<DirectionId, double> whiteRoom = new Dictionary<DirectionId, double>
        {
            {DirectionId.down, 0.3},
            {DirectionId.up, 0.3},
            {DirectionId.left, 0.3},
            {DirectionId.right, 0.3},
        };
        private static Dictionary<DirectionId, double> greenRoom = new Dictionary<DirectionId, double>
        {
            {DirectionId.down, 0.3},
            {DirectionId.up, 0.3},
            {DirectionId.left, 0.3},
            {DirectionId.right, 0.3},
        };
        private static Dictionary<DirectionId, double> yellowRoom = new Dictionary<DirectionId, double>
        {
            {DirectionId.down, 0.3},
            {DirectionId.up, 0.3},
            {DirectionId.left, 0.3},
            {DirectionId.right, 0.3},
        };
        /// <summary>
        /// Maps each of the five rooms to one of the tables above.
        /// </summary>
        private static Dictionary<RoomId, Dictionary<DirectionId, double>> fadeInTimes = new
                                                         Dictionary<RoomId, Dictionary<DirectionId, double>>
        {
            { RoomId.bust, purpleRoom },
            { RoomId.bloom, blueRoom },
            { RoomId.mercy, whiteRoom },
            { RoomId.ruby, greenRoom },
            { RoomId.umbrella, yellowRoom },
        };
        /// <summary>
        /// Two lookups: bust with left goes through purpleRoom and yields 0.3. NUM_ROOMS fails the
        /// first lookup and CENTER fails the second.
        /// </summary>
        public static double GetRoomAudioFadeInTime(RoomId roomId, DirectionId directionId)
        {
            return fadeInTimes[roomId][directionId];
        }

        //Ah-ha Spectral Defs
        private static List<int> ahHaSpectral30Fps = new List<int>()
              {
                2,2,4,7,9,4,3,3
              , 6,8,0,4,5,5,9,8
              , 2,2,3,6,6,3,11,11
              , 10,11,7,6,5,9,10,0
              , 0,6,7,10,12,3,2,2
              , 7,8,10,10,10,11,13,13
              , 2,2,4,8,9,0,5,6
              , 7,10,7,6,7,8,9,10
              , 2,2,3,7,10,3,3,2
              , 8,9,0,4,4,6,9,10
              , 6,8,9,12,11,3,2,2
              , 5,8,4,2,3,6,9,4
              , 0,4,6,7,10,3,2,3
              , 7,9,4,9,10,12,11,11
              , 4,4,5,8,9,0,4,7
              , 8,11,5,3,3,6,7,8
              , 9,9,10,14,13,3,3,1
              , 7,8,0,5,7,9,8,10
              , 4,5,7,9,12,2,2,3
              , 7,8,9,7,7,8,9,10
              , 0,3,5,6,8,4,5,6
              , 7,11,3,2,1,5,7,8
              , 2,1,5,6,9,0,3,5
              , 6,8,5,2,2,7,7,8
              , 4,11,11,13,14,7,5,7
              , 8,10,0,5,6,9,12,12
              , 4,3,5,8,11,9,8,11
              , 13,13,3,3,3,7,7,5
              , 0,3,5,7,8,5,5,6
              , 8,10,4,2,2,6,7,9
              , 1,2,3,7,8,0,4,4
              , 7,7,4,4,7,7,11,10
              , 1,2,2,5,7,3,2,3
              , 7,8,0,3,4,7,9,10
              , 2,2,4,6,8,4,7,8
              , 9,8,8,6,6,6,10,4
              , 0,6,5,9,11,2,3,2
              , 6,7,9,9,8,11,11,11
              , 2,2,3,5,9,0,5,4
              , 6,9,8,5,7,9,8,10
              , 2,3,5,8,8,5,7,6
              , 7,8,0,2,4,4,7,8
              , 3,5,6,9,8,2,2,1
              , 4,4,3,2,2,4,6,3
              , 0,3,4,6,6,5,6,6
              , 8,8,3,5,10,10,9,9
              , 5,6,7,8,8,0,6,7
              , 8,10,4,2,3,6,8,11
              , 8,7,8,8,8,2,3,2
              , 5,7,0,4,5,6,7,7
              , 4,5,7,7,9,2,3,2
              , 6,6,1,2,2,7,9,0
              , 0,2,4,7,8,5,6,6
              , 8,10,3,2,2,6,6,8
              , 2,2,4,5,6,0,4,4
              , 6,8,5,4,2,5,7,3
              , 4,9,10,11,10,7,6,6
              , 6,8,0,6,7,9,10,10
              , 2,2,5,8,9,7,6,7
              , 7,8,3,2,2,3,6,0
              , 0,4,4,7,9,5,4,5
              , 7,8,0,2,4,4,5,1
              , 2,2,6,8,9,0,2,4
              , 5,7,5,3,6,7,8,9
              };
        /// <summary>
        /// Reads the list above, which has 512 entries (64 rows of 8), one per frame at 30 frames
        /// per second, so it covers about 17.07 seconds.
        /// </summary>
        public static int GetSpectralFromSecond(double second)
        {
            // For example, 2.0 seconds gives frame 60 and 0.5 gives frame 15. Math.Round rounds
            // halves to even, so 1/60 second (0.5 frames) gives frame 0.
            int frame = (int)Math.Round(second * 30d);
            // Frame 512 and beyond, that is past the end of the table, fall through to 0.
            if (frame < ahHaSpectral30Fps.Count)
            {
                return ahHaSpectral30Fps[frame];
            }
            return 0;
        }

        /// <summary>
        /// Public and writable; holds 0 for bust, mercy and ruby, 10 for bloom and 2.5 for
        /// umbrella, with no entry for NUM_ROOMS.
        /// </summary>
        public static Dictionary<RoomId, double> Blackout = new Dictionary<RoomId, double>
        {
            { RoomId.bust, 0d },
            { RoomId.bloom, 10d },
            { RoomId.mercy, 0d },
            { RoomId.ruby, 0d },
            { RoomId.umbrella, 2.5 },
        };
    }
}
