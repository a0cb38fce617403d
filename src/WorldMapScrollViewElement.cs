/*
 * Each cell of the world map scroll view shows one island. UpdateContent stores the map id and
 * swaps in that island's skeleton from ViewCastleController.IslandSke. It also sets sorting orders
 * so that lower ids draw in front. UpdatePosition drives the "scroll" animator state by the cell's
 * normalized position and then sets the animator speed to zero, so the clip works as a curve from
 * position to pose. Awake and OnEnable reapply sorting and pose when the cell is shown again.
 */
using DG.Tweening;
using FancyScrollView;
using Firebase.Messaging;
using MEC;
using Spine;
using Spine.Unity;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ELRERIA.MapScroll;
using UniRx;
using UnityEngine.Events;

public class WorldMapScrollViewElement : FancyScrollViewCell<ElementWorldMapData, WorldMapScrollViewContext>
{
    // Amimator that sets the separation between cells
    [SerializeField] Animator animator;

    [SerializeField] private Button button;

    // Separe of Worldmap and Worldmap attach
    [SerializeField] private SkeletonAnimation skeletonWorldmap;

    public int IdElement
    {
        get
        {
            return idElement;
        }
    }

    public Animator Animator { get => animator; }
    public SkeletonAnimation SkeletonWorldmap { get => skeletonWorldmap; }

    [SerializeField] Canvas canvasNameArena;
    [SerializeField] LanguageTextMeshProUGUIManager nameArena;

    public RectTransform Container;
    public TextMeshProUGUI Trophy;
    int idElement;

    /// <summary>
    /// Holds the last position so that OnEnable can restore the same pose.
    /// </summary>
    float currentPosition = 0;

    void Start()
    {
        var rectTransform = transform as RectTransform;
        rectTransform.anchorMax = Vector2.one;
        rectTransform.anchorMin = Vector2.zero;
        rectTransform.anchoredPosition3D = Vector3.zero;
        UpdatePosition(0);
        // A click passes this cell's Index to the context's OnCellClicked, if one is set.
        button.onClick.AddListener(() =>
        {
          
            Context.OnCellClicked?.Invoke(Index);
            
        });

    }

    public override void UpdateContent(ElementWorldMapData itemData)
    {
        this.idElement = itemData.IdMap;

        SkeletonWorldmap.skeletonDataAsset = GuiMenuController.Instance.GetComponent<ViewCastleController>().IslandSke[itemData.IdMap];
        SkeletonWorldmap.GetComponent<SkeletonRenderer>().Initialize(true);
        // The order is 24 minus the id: island 0 gets 24 and island 3 gets 21. The name canvas
        // sits one above its island, so island 3's name gets 22.
        SkeletonWorldmap.GetComponent<MeshRenderer>().sortingOrder = 24 - idElement;
        canvasNameArena.sortingOrder = 24 - (idElement - 1);
    }

    // Detect the positon of Cell and upade the scale according to the view of it.
    public override void UpdatePosition(float position)
    {
        nameArena.SetTerm(StaticDatagame.NameArenaPrex + idElement);
        currentPosition = position;
        // The position is used as the normalized time, so a position of 0.5 samples the middle of
        // the clip.
        Animator.Play(AnimatorHash.Scroll, -1, position);
        Animator.speed = 0f; // Pause the scale
    }

    private void Awake()
    {
        if (GuiMenuController.Instance.PopupViewCastle != null)
        {
            if (GuiMenuController.Instance.PopupViewCastle.gameObject.activeSelf)
            {
                var meshRender = SkeletonWorldmap.GetComponent<MeshRenderer>();
                meshRender.sortingOrder = 24 - idElement;

                // Turns the animator and renderer back on after 0.03 seconds; the call is tied to
                // this GameObject.
                Timing.CallDelayed(0.03f, () =>
                {
                    Animator.enabled = true;
                    meshRender.enabled = true;
                }, gameObject);


                canvasNameArena.sortingOrder = 24 - (idElement - 1);
                nameArena.SetTerm(StaticDatagame.NameArenaPrex + idElement);
            }
        }

    }

    private void OnEnable() => UpdatePosition(currentPosition);

    void OnDisable()
    {
        idElement = -1;
    }

    private static class AnimatorHash
    {
        /// <summary>
        /// The hash is computed once and shared by every cell.
        /// </summary>
        public static readonly int Scroll = Animator.StringToHash("scroll");
    }

}
