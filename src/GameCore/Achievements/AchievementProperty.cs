/*
 * Empty attribute that AchievementExample places on its ID field; it carries no data.
 */
using UnityEngine;

public class AchievementProperty : PropertyAttribute {

}
