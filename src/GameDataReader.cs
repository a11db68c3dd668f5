/*
 * Loads the season, series and level tree and the gun store catalogue from two XML text assets
 * under Resources into public lists that other scripts read, such as UIManager.DrawUI. Awake loads
 * both assets and passes each text to ReadingSeason or ReadingGunStore. Those methods parse with
 * XmlDocument and walk down by LastChild, building Seasons, which build Series, which build
 * Levels, while GunStore builds MyGuns. A static flag keeps the first instance alive across scene
 * loads. Each data class fills its fields by matching child element names, so element order within
 * an entry does not matter.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System;
public class GameDataReader : MonoBehaviour
{
    [System.Serializable]
    public class MyGuns
    {
        public string Name;
        public string PriceType;
        public int Price;
        public int Clip;
        public int Accuracy;
        public int Damage;
        public int Range;
        /// <summary>
        /// Unknown child elements are skipped, and missing ones leave the field at its default
        /// (null or 0). int.Parse throws FormatException on non-integer text such as "12.5", and
        /// the exception propagates out of Awake.
        /// </summary>
        public MyGuns(XmlNode gunNode){
           for(int i=0;i<gunNode.ChildNodes.Count;i++){
				XmlNode gunInfoNode=gunNode.ChildNodes.Item(i);
                if (gunInfoNode.Name.Equals("name")){
                 Name = gunInfoNode.InnerText;
                }
                else if (gunInfoNode.Name.Equals("price_value"))
                {
                    Price = int.Parse(gunInfoNode.InnerText);
                }
                else if (gunInfoNode.Name.Equals("price_type"))
                {
                    PriceType = gunInfoNode.InnerText;
                }
                else if (gunInfoNode.Name.Equals("clip"))
                {
                    Clip = int.Parse(gunInfoNode.InnerText);
                }
                else if (gunInfoNode.Name.Equals("accuracy"))
                {
                    Accuracy = int.Parse(gunInfoNode.InnerText);
                }
                else if (gunInfoNode.Name.Equals("damage"))
                {
                    Damage = int.Parse(gunInfoNode.InnerText);
                }
                else if (gunInfoNode.Name.Equals("range"))
                {
                    Range = int.Parse(gunInfoNode.InnerText);
                }
            }
        }
    }
    [System.Serializable]
    public class Levels{
        public int levelNo { get; set; }
       public string Objective;
        public float LevelTime;
        public int GoldReward;
        public int CashReward;
        public int Xp;
        public string Gun;
        public int Chiefs;
        public int Commandors;
        public int Soldiers;
        public int Rangers;

        public string MainTarget;
        public string GunType;

        /// <summary>
        /// Uses the same name-matching scheme as MyGuns. levelNo comes from the "number" element,
        /// and UIManager.DrawUI matches against this value, not the list position.
        /// </summary>
        public Levels(XmlNode levelDataNode){
			for(int i=0;i<levelDataNode.ChildNodes.Count;i++){
               XmlNode levelInfoNode= levelDataNode.ChildNodes.Item(i);
               if (levelInfoNode.Name.Equals("number")){
                    levelNo = int.Parse(levelInfoNode.InnerText);
                }

                else if (levelInfoNode.Name.Equals("objective")){
                 Objective = levelInfoNode.InnerText;
                }

                else if (levelInfoNode.Name.Equals("reward_gold")){
                 GoldReward = int.Parse(levelInfoNode.InnerText);
                }
                else if (levelInfoNode.Name.Equals("reward_cash")){
                 CashReward = int.Parse(levelInfoNode.InnerText);
                }
                else if (levelInfoNode.Name.Equals("gun")){
                 Gun = levelInfoNode.InnerText;
                }
                else if (levelInfoNode.Name.Equals("xp")){
                 Xp = int.Parse(levelInfoNode.InnerText);
                }
                else if (levelInfoNode.Name.Equals("chief")){
                 Chiefs = int.Parse(levelInfoNode.InnerText);
                }
                else if (levelInfoNode.Name.Equals("commandor")){
                 Commandors = int.Parse(levelInfoNode.InnerText);
                }

                else if (levelInfoNode.Name.Equals("ranger")){
                 Rangers = int.Parse(levelInfoNode.InnerText);
                }

                else if (levelInfoNode.Name.Equals("soldier")){
                 Soldiers = int.Parse(levelInfoNode.InnerText);
                }

                else if (levelInfoNode.Name.Equals("time")){
                 // Read in the invariant culture, so a decimal "90.5" reads the same on devices
                 // whose culture uses a comma separator.
                 LevelTime = float.Parse(levelInfoNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }

                else if(levelInfoNode.Name.Equals("target")){
                    MainTarget = levelInfoNode.InnerText;
                }
                else if(levelInfoNode.Name.Equals("gun_type")){
                    GunType = levelInfoNode.InnerText;
                }
			}

        }
    }
    [System.Serializable]
    public class Series{
        public string Name;
        public List<Levels> listOfLevels;

        /// <summary>
        /// Name is the element's tag name, not its text, so a series element such as
        /// &lt;Primary&gt; is found by the "Primary" string that UIManager stores in "GPSeries".
        /// </summary>
        public Series(XmlNode seriesNode){
			listOfLevels = new List<Levels>();
            Name = seriesNode.Name;
			// Levels are the children of the last child node. LastChild also returns comment
			// nodes, so an XML comment placed after the levels container would be read in its
			// place.
			seriesNode = seriesNode.LastChild;
            for (int i = 0; i < seriesNode.ChildNodes.Count; i++){
                XmlNode levelsDataNode = seriesNode.ChildNodes.Item(i);
               Levels levels = new Levels(levelsDataNode);
                listOfLevels.Add(levels);
            }
        }

        /// <summary>
        /// Indexes by list position, so id is zero-based and is not compared with levelNo. An id
        /// outside the list throws ArgumentOutOfRangeException.
        /// </summary>
        public Levels getLevelsWithId(int id)
        {
            return listOfLevels[id];
        }
    }

    [System.Serializable]
    public class Seasons{
        public string Name;
		public List<Series> listOfSeries;
        /// <summary>
        /// As in Series, Name is the tag name, which is matched against the "GPSeason" preference.
        /// The series elements are the children of the last child node.
        /// </summary>
        public Seasons(XmlNode SeasonDataNode)
        {
            listOfSeries = new List<Series>();
            Name = SeasonDataNode.Name;
            for (int i = 0; i < SeasonDataNode.LastChild.ChildNodes.Count; i++)
            {
                XmlNode seriesDataNode = SeasonDataNode.LastChild.ChildNodes.Item(i);
                Series series = new Series(seriesDataNode);
                listOfSeries.Add(series);
            }
        }
        public Series getSeriesWithID(int id)
        {
            return listOfSeries[id];
        }
    }
    [System.Serializable]
    public class GunStore{
        public string Name;
        public List<MyGuns> listOfGuns;
        /// <summary>
        /// Unlike Series and Seasons, the gun elements are the direct children of the store node,
        /// with no container between them.
        /// </summary>
        public GunStore(XmlNode StoreNode)
        {
            listOfGuns = new List<MyGuns>();
            Name = StoreNode.Name;
            for (int i = 0; i < StoreNode.ChildNodes.Count; i++){
                XmlNode gunsDataNode = StoreNode.ChildNodes.Item(i);
                MyGuns guns = new MyGuns(gunsDataNode);
                listOfGuns.Add(guns);
            }
        }
    }
    
        public List<Seasons> AllSeason;
        public List<GunStore> AllGuns;
        TextAsset GameData;
        TextAsset GunStoreData;
        
    /// <summary>
    /// Static, so it outlives scene reloads and records that one instance already exists.
    /// </summary>
    static bool isLoaded = false;
    void Awake(){

        // The first instance persists across scene loads and any later copy is destroyed. Destroy
        // takes effect at the end of the frame and there is no return, so the later copy still
        // parses both files in this call.
        if(!isLoaded){
			isLoaded = true;
           DontDestroyOnLoad(gameObject);
        }
        else{
            Destroy(gameObject);
        }
        // When no TextAsset exists at a path, the result is null, parsing is skipped and the
        // matching list stays null.
        GameData = Resources.Load("CustomData/GameData") as TextAsset;
        GunStoreData = Resources.Load("CustomData/GunStore") as TextAsset;
        if (GameData != null)
        {
            ReadingSeason(GameData.text);
        }
        if (GunStoreData != null)
        {
            ReadingGunStore(GunStoreData.text);
        }
    }
    void ReadingSeason(string file){
		XmlDocument xmldoc = new XmlDocument();
		// With a null resolver, external DTDs or entities referenced in the text are not fetched.
		xmldoc.XmlResolver = null;
		xmldoc.LoadXml(file);
		// The document's last child is the root element, because it follows any XML declaration.
		// The root's last child is taken as the container.
		XmlNode seasonsNode=xmldoc.LastChild.LastChild; //this will store the seasons node
        AllSeason = new List<Seasons>();
		for(int i=0;i<seasonsNode.ChildNodes.Count;i++){
			XmlNode SeasonDataNode=seasonsNode.ChildNodes.Item(i);
            Seasons season = new Seasons(SeasonDataNode);
            print(season.Name);
            AllSeason.Add(season);
		}
    }
    void ReadingGunStore(string file)
    {
		XmlDocument xmldocs = new XmlDocument();
		xmldocs.XmlResolver = null;
		xmldocs.LoadXml(file);
		// Uses the same two-step descent as ReadingSeason: the root element, then its last child,
		// whose children each become one GunStore.
		XmlNode GunStoreNode = xmldocs.LastChild.LastChild;
        AllGuns = new List<GunStore>();
		for (int i = 0; i < GunStoreNode.ChildNodes.Count; i++)
        {
			XmlNode GunsNode = GunStoreNode.ChildNodes.Item(i);
            GunStore guns = new GunStore(GunsNode);
            AllGuns.Add(guns);
		}
    }
}
