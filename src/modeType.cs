/*
 * Lists the four mode values: single, pvp, coop and online.
 */
using UnityEngine;

public enum modeType{ single, pvp, coop , online}
