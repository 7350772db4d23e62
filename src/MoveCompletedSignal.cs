/*
 * A Strange signal that carries the list of movement data for a completed move.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

public class MoveCompletedSignal : Signal<List<TileMovementData>> {}
