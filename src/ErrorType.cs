/*
 * Holds integer error codes as constants. Negative values cover card play and card attack
 * failures. Values from 100 upward cover missing currency, crowns or cards, card level limits,
 * absent chests, bans, failed purchase checks and maintenance.
 */
using DG.Tweening;
using Firebase.Analytics;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using static ErrorType;
using Screen = UnityEngine.Screen;

public class ErrorType
{
    public const int PLAY_CARD_ERROR = -1;
    public const int CARD_ATTACK_ERROR = -2;
    public const int COIN_NOT_ENOUGH = 100;
    public const int GEM_NOT_ENOUGH = 101;
    public const int NUMBER_CARD_NOT_ENOUGH = 102;
    public const int CARD_NOT_FOUND = 103;
    public const int CARD_MAX_LEVEL = 104;
    public const int CHEST_NOT_FOUND = 105;
    public const int CROWN_NOT_ENOUGHT = 106;
    public const int USER_BAN = 107;
    public const int VERIFIED_IAP_FAIL = 108;
    public const int MAINTAIN = 109;
}
