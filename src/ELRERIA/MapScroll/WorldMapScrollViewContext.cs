using System;
using FancyScrollView;
using ELRERIA.MapScroll;
using UnityEngine;
using UnityEngine.UI;

namespace ELRERIA.MapScroll
{
    /// <summary>
    /// Viewが参照するパラメータ。Scroll Viewのイベントトリガーのためのコールバックなどがあります
    /// MVCパターンでいうところの、Model(のうち画面ロジックに関わる部分)にあたります。
    /// </summary>
    public class WorldMapScrollViewContext
    {
        /// <summary>
        /// アイテムがタップされたとき
        /// </summary>
        public Action<int> OnCellClicked;

        /// <summary>
        /// 選択中のアイテム番号(フォーカスするときなど)
        /// </summary>
        public int SelectedIndex = -1;
    }
}
