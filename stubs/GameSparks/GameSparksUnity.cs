// Stand-in for the GameSparks SDK's Unity component (GameSparksUnity): placed beside GameSparksManager,
// it "connects" when it starts and raises GS.GameSparksAvailable on a following frame
// (true, or false when the environment variable GAME_OFFLINE=1).
using System;
using GameSparks.Core;
using GameSparks.Platforms;
using UnityEngine;

public class GameSparksUnity : MonoBehaviour
{
    void Start()
    {
        bool offline = Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1";
        AnswerPlatform.Post(() => GS.RaiseAvailable(!offline));
    }
}
