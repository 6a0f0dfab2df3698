/*
 * Rankings request payload holding an rpc code and a rank index.
 */
using UnityEngine;

public class WorldRankings {
    public int rpc;
    public int rankIndex;

    public WorldRankings() {

    }
}
