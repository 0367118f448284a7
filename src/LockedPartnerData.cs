/*
 * Holds nothing but a long id for each row.
 */
using UnityEngine;

public class LockedPartnerData
{
    public long id;
}
