/// <summary>
/// One advert slot from the JSON list; IASAdvert reads only its slotid, imgurl and adurl.
/// </summary>
public class AdStruct
{
    public string slotid { get; set; }
    public bool active { get; set; }
    public string adurl { get; set; }
    public string imgurl { get; set; }
    public string hd { get; set; }
    public float x { get; set; }
    public float y { get; set; }
    public int updatetime { get; set; }
}
