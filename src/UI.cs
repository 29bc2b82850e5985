/*
 * Serializable set of HUD references: coin, crate and score texts, five heart images with full and
 * empty sprites, and four panels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// scene references of the HUD and the menus
[Serializable]
public class UI
{
    public Text txtCollOneCount;
    public Text txtCollTwoCount;
    public Text txtScore;

    public Image health1;
    public Image health2;
    public Image health3;
    public Image health4;
    public Image health5;

    public Sprite fullHealth;
    public Sprite emptyHealth;

    public GameObject panelPause;
    public GameObject panelGameOver;
    public GameObject panelMobileUi;
    public GameObject levelCompleteMenu;
}
