namespace AlveNia.Sword.Purchase
{
}
