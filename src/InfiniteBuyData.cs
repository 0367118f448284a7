/*
 * A shop coin cost, ticket and plusTicket counts, and an icon index for each id.
 */
using UnityEngine;

public class InfiniteBuyData
{
    public long id;
    public int costShopCoin;
    public int ticket;
    public int plusTicket;
    public int iconIndex;
}
