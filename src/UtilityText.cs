namespace UtilityText{}
