/*
 * A serializable pair of a display label and a music volume.
 */
using System;
using UnityEngine;

[System.Serializable()]
public class MusicVolumeData {
  public String displayText;
  public float musicVolume; }
