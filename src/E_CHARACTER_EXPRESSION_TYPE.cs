/*
 * Expression kinds are numbered 0 to 12 in declared order, from ECET_NEUTRAL to ECET_KIAI; last
 * follows them with value 13, which equals that count.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public enum E_CHARACTER_EXPRESSION_TYPE
{
    ECET_NEUTRAL,
    ECET_HAPPY,
    ECET_FEAR,
    ECET_ANGRY,
    ECET_SAD,
    ECET_SURPRISE,
    ECET_DISGUST,

    ECET_HATENA,
    ECET_KOMATTA,
    ECET_MAITTA,
    ECET_LAUGH,
    ECET_COOL,
    ECET_KIAI,

    last
};
