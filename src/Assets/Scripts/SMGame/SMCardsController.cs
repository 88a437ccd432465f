/*
 * Adds nothing to CardsController; Start, atlas loading and card tile creation behave the same.
 */
using UnityEngine;


public class SMCardsController: CardsController
{	
}
