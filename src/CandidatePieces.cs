/*
 * Declares a callback that returns the candidate pieces for a given world position.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate List<Piece> CandidatePieces(Vector3 position);
