/*
 * Per-id integers for each stat: physical and magic dps and defence, cri, speeds, hit, dodge,
 * spMax, resistant and hp.
 */
using UnityEngine;

public class FeatureScaleData
{
    public long id;
    public int physicalDps;
    public int magicDps;
    public int physicalDef;
    public int magicDef;
    public int cri;
    public int atkSpeed;
    public int hit;
    public int dodge;
    public int spMax;
    public int moveSpeed;
    public int resistant;
    public int hp;
}
