INSERT INTO ManuscriptFileNames (ManuscriptId, FileNames) VALUES (@ManuscriptId, @FileNames);
