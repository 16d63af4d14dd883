SELECT COUNT(*) FROM $tableName$ WHERE $tableColumns$
