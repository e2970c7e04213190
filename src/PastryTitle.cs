/*
 * Pastry title ranks, ordered from BEGINNER up to MAX.
 */
using UnityEngine;
using static Constants;

public enum PastryTitle
{
    BEGINNER,
    APPRENTICE,
    PASTRY,
    PRO,
    MASTER,
    MAX
}
