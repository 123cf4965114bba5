/*
 * Player with no behaviour of its own; everything comes from the base class.
 */
using UnityEngine;

public class Taxi : Player
{

}
