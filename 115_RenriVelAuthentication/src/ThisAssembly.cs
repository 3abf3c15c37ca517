namespace RenriVel.Authentication {
}
