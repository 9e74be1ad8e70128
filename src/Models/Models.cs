/*
 * Integer values of these enums are what the Statut and Priorite columns store.
 */
namespace PelveRa.Models;

public enum StatutChantier  { Actif = 0, EnPause = 1, Termine = 2 }
public enum StatutTache     { AFaire = 0, EnCours = 1, Termine = 2 }
public enum Priorite        { Basse = 0, Normale = 1, Haute = 2 }
