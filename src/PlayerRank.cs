/*
 * A serializable leaderboard entry. The constructor stores id as userId and name as member, along
 * with score and rank.
 */
using GameSparks.Core;
using System;
using UniRx;
using UnityEngine;

[Serializable]
public class PlayerRank
{
    public int userId;
    public string member;
    public int score;
    public int rank;
    public PlayerRank(int id, string name, int score, int rank)
    {
        userId = id;
        member = name;
        this.score = score;
        this.rank = rank;
    }
}
