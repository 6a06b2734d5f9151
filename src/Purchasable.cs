/*
 * Abstract priced item; subclasses implement purchasing with success and failure callbacks.
 */
using UnityEngine;

public abstract class Purchasable : MonoBehaviour
{
  public string Identifier { get; set; }
  public int Price { get; set; }
  
  public abstract void Purchase(System.Action success, System.Action failue);
}
