/*
 * One advert list as parsed from JSON: an id, the slot entries and a list of integer containers.
 */
using System.Collections.Generic;

public class AdList
{
    public int id_advert { get; set; }
    public List<AdStruct> slots { get; set; }
    public List<int> containers { get; set; }
}
