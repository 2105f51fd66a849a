O.GameData
  P.Name=Sample
E.GameData
