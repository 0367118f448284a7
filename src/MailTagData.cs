/*
 * A tag string and a type number, keyed by id.
 */
using UnityEngine;

public class MailTagData
{
    public long id;
    public string tag;
    public int type;
}
