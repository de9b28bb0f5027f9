// The level editor's files name the game-mode data types (GameModeData and its modes) without importing their namespace.
global using Albenia.LevelEditor.Runtime;
