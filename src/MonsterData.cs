/*
 * Holds one monster's configuration as public fields and has no methods of its own. It pairs
 * identity, class, rank and level with references to race, element, job, buff, skill and AI data
 * objects. It also carries asset names for models, CG, icons and born and dead cameras, combat
 * stats, and shield values.
 */
using UnityEngine;

public class MonsterData
{
    public long id;

    public int monsterClass;

    public RaceData race;

    public int rank;

    public int level;

    public ElementData elementType;

    public int attackType;

    public JobData job;

    public string name;

    public string model;

    public string battleModel;

    public string cgAtlas;

    public string cgSprite;

    public string bornCameraAssetId;

    public string deadCameraAssetId;

    public string iconAtlas;

    public string iconSprite;

    public int buffSize;

    public float physicalDps;

    public float magicDps;

    public int physicalAtk;

    public int magicAtk;

    public int physicalDef;

    public int magicDef;

    public int cri;

    public int atkSpeed;

    public int hit;

    public int dodge;

    public int hp;

    public float moveSpeed;

    public int resistant;

    /// <summary>
    /// Immune and default buffs are plain string arrays, while attackBuff refers to a BuffData
    /// object.
    /// </summary>
    public string[] immunityBuff;

    public int target;

    public int triggerBuffPr;

    public BuffData attackBuff;

    public string[] defaultBuff;

    public SkillData monsterSkill1;

    public SkillData monsterSkill2;

    public SkillData monsterSkill3;

    public SkillData monsterSkill4;

    public SkillData monsterSkill5;

    public SkillData monsterSkill6;

    public SkillData monsterSkill7;

    /// <summary>
    /// The skill slots run from 1 to 7 and then 9; there is no monsterSkill8 field.
    /// </summary>
    public SkillData monsterSkill9;

    public AIData[] ai;

    public int shieldValue;

    public int shieldRecoverValue;

    public float shieldRecoverSpeed;
}
